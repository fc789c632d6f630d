/*
 * Defines the operation codes that identify each kind of request exchanged with the server. Codes
 * come in numbered blocks by game feature: startup and store purchase checks, alliances, raids,
 * daily tasks, alliance stations, buildings, chat, friends, accounts, planets, galaxy map, units,
 * leaderboards, feed, news box, player colour, events and relics. Because two names share the
 * value 0, a received 0 converts back to the same enum value under either name.
 */
namespace Common.NetworkCodes
{
    /// <summary>
    /// Values are sent as a single byte, so every code must stay within 0 to 255 and none may be
    /// reused or renumbered.
    /// </summary>
    public enum MessageSubCode : byte
    {
        // NEVER CHANGE THE NUMBERS!
        NoSubCode = 0,

        /// <summary>
        /// Gaps in the numbering are left unused on purpose; filling one could collide with a code
        /// the server still knows.
        /// </summary>
        GetConfigVersion = 1,
        /// <summary>
        /// The two purchase checks take separate codes, one for each store's receipt format, rather
        /// than one shared code with a store flag.
        /// </summary>
        ValidateAppStoreReceipt = 2,
        ValidateGooglePlayPurchase = 3,
        GetServerTime = 4,
        GetInitialData = 5,

        /// <summary>
        /// Raid and alliance codes start in their own decade so related operations stay grouped by
        /// number.
        /// </summary>
        StartRaidAttack = 10,

        /// <summary>
        /// Sits at 11 inside the numbers used for raids and alliances even though its name mentions
        /// neither, so a new alliance code cannot take 11.
        /// </summary>
        ActivatePlanetCultivator = 11,

        CreateAlliance = 12,
        DonateToAlliance = 13,
        GetAlliance = 14,

        /// <summary>
        /// 15 is skipped between GetAlliance at 14 and this code at 16.
        /// </summary>
        GetAllianceMembers = 16,
        JoinAlliance = 17,
        KickFromAlliance = 18,
        LeaveAlliance = 19,
        MoveInAlliance = 20,
        MoveAlliance = 21,
        UpgradeAlliance = 22,
        AssignLeader = 23,
        PromoteToOfficer = 24,
        PromoteToConstructor = 25,
        DemoteToConstructor = 26,
        DemoteToMember = 27,
        RedeemAllianceGemDonation = 28,
        GetRedeemedAllianceGemDonations = 29,
        InviteToAlliance = 30,

        // Raid
		ContributeToStationBuildingHeal = 40,
        /// <summary>
        /// The raid block starts at 40 and runs to 54, with 50 and 52 left unused.
        /// </summary>
        EndAllianceAttack = 41,
        GetRaidsAttacker = 42,
        GetRaidsDefender = 43,
        GetStationBuildingDamagesAttacker = 44,
        GetStationBuildingDamagesDefender = 45,
        DoAllianceAttackDamage = 46,
        StartAllianceRaid = 47,
        ScoutAlliance = 48,
        StartHealing = 49,
        /// <summary>
        /// 50 is skipped here, so this code follows StartHealing at 49 with a gap.
        /// </summary>
        GetRaidLootShipRewards = 51,

        /// <summary>
        /// 52 is skipped between GetRaidLootShipRewards at 51 and this code.
        /// </summary>
        GetLatestAllianceAttack = 53,
        GetRaidParticipant = 54,

        // Daily tasks
        GetPlayerDailyTasks = 60,
        /// <summary>
        /// Daily task codes run without gaps from 60 to 65.
        /// </summary>
        CompleteDailyTask = 61,
        GetUniqueDailyTasks = 62,
        GetDailyTasksChests = 63,
        RedeemChest = 64,
        CompleteTutorialDailyTasks = 65,

        // Alliance station management
        ActivateAllianceStation = 70,
        CreateStationBuilding = 71,
        CreateAllianceStation = 72,
        ContributeToAllianceStationRepair = 73,
        DeactivateAllianceStation = 74,
        GetAllianceStation = 75,
        GetStationBuildings = 76,
        InitiateAllianceStationRepair = 77,
        MoveStationBuilding = 78,
        StartStationBuildingHeal = 79,
        /// <summary>
        /// The station block fills every number from 70 to 89, so it uses two decades and has no
        /// free slot left inside its own range.
        /// </summary>
        UpgradeAllianceStation = 80,
        UpgradeStationBuilding = 81,
        GetStationBuildingHeals = 82,
        ContributeToStationUpgrade = 83,
        GetAllianceStations = 84,
        GetPlayerStationRepairs = 85,
        GetWarpGateCharge = 86,
        StartEditMode = 87,
        StopEditMode = 88,
        /// <summary>
        /// 89 is the last station code; 90 to 99 stay unused before the building block starts at
        /// 100.
        /// </summary>
        GetEditor = 89,

        // Building management
        CreateBuilding = 100,
        GetBuildings = 101,
        InstantCompleteBuilding = 102,
        MoveBuilding = 103,
        UpgradeBuilding = 104,
        GetDroneBuildProcesses = 105,

        // Chat administration
        PublishMessage = 110,
        /// <summary>
        /// 111 is skipped, so chat codes are 110 and then 112 to 114.
        /// </summary>
        AuthenticateForChannel = 112,
        GetChatHistory = 113,
        GetChatData = 114,

        // Friend List administration
        FriendOperation = 115,
        /// <summary>
        /// The friend list codes start at 115, right after chat's 114, so chat and friends share
        /// the 110s decade.
        /// </summary>
        GetFriends = 116,
        FindPlayers = 117,
        GetFriendByName = 118,

        // Account information
        CreateLogin = 120,
        /// <summary>
        /// 121 is skipped between CreateLogin at 120 and this code.
        /// </summary>
        LoginWithDeviceId = 122,
        ConnectFacebook = 123,
        /// <summary>
        /// 124 is skipped here, between ConnectFacebook at 123 and this code at 125.
        /// </summary>
        ConnectCurrentAccountFacebook = 125,
        LoadExistingAccountFacebook = 126,
        LoadExistingAccountGameCenter = 127,
        ConnectGameCenter = 128,
        ConnectGooglePlay = 129,
        LoadExistingAccountGooglePlay = 130,

        // Planet management
        CreatePlayer = 140,
        GatherResources = 141,
        GetCaptured = 142,
        StartBotsAttack = 143,
        GetPlayer = 144,
        GetPersonalAllianceBoosts = 145,
        EndAiBattle = 146,
        EndBattle = 147,
        GetPlayerActivity = 148,
        GetReplay = 149,
        CompleteTutorialCheckpoint = 150,
        ScoutPlayer = 151,
        StartPlayerAttack = 152,
        GetUnredeemedCaptured = 153,
        RedeemCaptureLoot = 154,
        /// <summary>
        /// 155 is skipped between RedeemCaptureLoot at 154 and this code.
        /// </summary>
        MoveToBotsPlanet = 156,
        ScoutBots = 157,
        GetDailyRewardChest = 158,
        GetContribution = 159,
        GetScouts = 160,
        Revenge = 161,
        GetPlayerCaptured = 162,
        GetBotsCaptured = 163,
        /// <summary>
        /// 164 is skipped between GetBotsCaptured at 163 and this code.
        /// </summary>
        GetDailyRewards = 165,
        RedeemDailyReward = 166,
        GetAchievements = 167,
        RedeemAchievementReward = 168,

        // galaxy map
        GetGalaxyObjects = 170,
        GetHomeClusters = 171,
        GetClusters = 172,
        GetAreas = 173,
        GetAllClusters = 174,

        // unit management
        BuildUnit = 180,
        CancelBuildUnit = 181,
        InstantCompleteUnits = 182,
        GetUnits = 183,
        UpgradeUnitType = 184,
        GetUnitUpgrades = 185,
        InstantCompleteUnitUpgrade = 186,

        // fame ministry
        GetGlobalBoard = 190,

        /// <summary>
        /// Each fame ministry board has its own consecutive code from 190 to 197, with no gaps.
        /// </summary>
        GetLocalBoard = 191,

        GetFriendBoard = 192,
        GetDailyGlobalBoard = 193,

        GetDailyLocalBoard = 194,

        GetDailyFriendsBoard = 195,
        GetAllianceBoard = 196,
        GetAllianceMemberBoard = 197,

        // feed
        PostFeed = 200,
        GetFreshFeed = 201,
        GetHotFeed = 202,
        GetTrendFeed = 203,
        VoteFeedPost = 204,
        PostFeedComment = 205,
        ReportFeedPost = 206,
        GetFeedComments = 207,
        ReportFeedComment = 208,
        GetFeedPersonalLikes = 209,

        // newsbox
        GetGlobalNewsBox = 210,
        GetPersonalNewsBox = 211,

        // Player color
        ChooseColor = 215,
        BuyColor = 216,

        // Events
        JoinBigEvent = 220,
        ScoutEvent = 221,
        EndEventAttack = 222,
        DoEventDamage = 223,
        JoinAllianceEvent = 224,
        GetParticipatedEvents = 225,
        /// <summary>
        /// 226 is skipped between GetParticipatedEvents at 225 and this code.
        /// </summary>
        JoinFfaEvent = 227,
        GetEventDamages = 228,
        GetEventLootShipRewards = 229,
        /// <summary>
        /// 230 is skipped here, so the event status codes are 231 to 233.
        /// </summary>
        GetBigEventStatus = 231,
        GetFfaEventStatus = 232,
        GetAllianceEventStatus = 233,
        GetEvent = 234,
        InviteToEvent = 235,
        GetSharedEventParticipants = 236,
        StartEventAttack = 237,

        // Relic
        ActivateRelic = 240,
        DeactivateRelic = 241,
        SellRelic = 242,
        /// <summary>
        /// 243 is the highest code in use. A byte holds values up to 255, so only 244 to 255 are
        /// free above it, which is 12 values.
        /// </summary>
        GetRelics = 243,

        // The fallback handler's key: DefaultErrorHandler answers for NoSubCode.
        Generic = NoSubCode,
    }
}
