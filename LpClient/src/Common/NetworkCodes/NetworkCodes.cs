/*
 * Network codes. ErrorCode gives the result of an operation as a short: values below zero, zero
 * for Ok, and values above zero. ClientParameterCode names parameter keys in one byte each,
 * grouped into value ranges under comment headings.
 */
namespace Common.NetworkCodes
{
    public enum ErrorCode : short
    {
        Throttled = -6,
        InvalidParameters = -4,
        OperationDenied = -3,
        OperationInvalid = -2,
        InternalServerError = -1,
        Ok = 0,
        NotLoggedIn = 1,
        NotFound = 2,
        /// <summary>
        /// Has value 3, not 0, so a check for equality with Ok treats it as a different result.
        /// </summary>
        OkOutOfSync = 3,
        Full = 4,
        // Other names of Ok that callers use.
        Success = Ok,
        /// <summary>
        /// Success and NoError have the same value as Ok. A switch cannot list them as separate
        /// cases, and ToString on 0 may return any of the three names.
        /// </summary>
        NoError = Ok,
        /// <summary>
        /// The attack's damage was already reported; the report is not applied again.
        /// </summary>
        AttackDamageAlreadySent = 5,
    }

    /// <summary>
    /// Byte-sized, so every key must fit in 0 to 255, and each key needs a value not used by
    /// another member, or the two become aliases.
    /// </summary>
    public enum ClientParameterCode : byte
    {
        // Common
        SubOperationCode = 0,
        SubErrorCode = 1,
        Data = 2,
        TimeStamp = 3,
        PeerConnectionData = 4,
        ValidateExtensively = 5,
        Id = 6,
        Bool = 7,
        FirstRank = 8,
        Resources = 9,
        Country = 10,
        Version = 11,
        FriendDuel = 12,
        Receipt = 13,
        Day = 14,
        Index = 15,
        LastRequest = 16,
        RequestId = 17,

        // CommonData.Info
        Name = 100,
        Type = 101,
        PositionX = 102,
        PositionY = 103,
        Position = 104,

        // Http
        Message = 160,
        ChannelName = 161,
        SocketId = 162,
        Ticks = 163,
        Screenshot = 164,
        Thumbnail = 165,

        // CommonData.Id
        AreaId = 130,
        AllianceId = 131,
        BattleId = 132,
        BuildingId = 133,
        GalaxyObjectId = 134,
        PeerId = 135,
        PlayerId = 136,
        RaidId = 137,
        ReplayId = 138,
        StationId = 139,
        TargetAllianceId = 140,
        TargetClusterId = 141,
        TargetPlayerId = 142,
        UnitId = 143,
        PostId = 144,
        CommentId = 145,
        ClusterId = 146,
        ClusterHash = 147,
        EventId = 148,
        InstanceId = 149,
        LootShipId = 150,
        ChestId = 151,

        // External Services
        DeviceId = 180,
        ConfigUrl = 181,
        FacebookToken = 182,
        GoogleToken = 183,
        Locale = 185,
        GameCenterId = 186,

        // CommonData.BuildingCommonData
        GalaxySlotNumber = 40,
        AllianceSlotNumber = 41,
        SubType = 42,

        // CommonData.PlanetCommonData
        Alloy = 200, // (Resource Type)
        AttackWon = 201,
        Damage = 202,
        DestroyedCollectors = 203,
        Health = 204,
        Input = 205,
        IsCaptured = 206,
        LayoutNumber = 207,
        QueueTime = 208,
        Seconds = 209,

        // CommonData.TableCommonData
        BuildingCommon = 210,
        StationBuilding = 211,
        DailyTasks = 212,
        UseGems = 213,
        IsRelic = 214,
        UseDrone = 215,

        // CommonData.TableCommonData
        DonateToAlliance = 217,
        IsOverseer = 218,

        //Claim DailyTask Reward
        DidCompleteDailyTasks = 219,
        GetPlayTime = 220,
        Gems = 221,

        /// <summary>
        /// At 240, this is the highest key, leaving 241 to 255 free.
        /// </summary>
        QueryResult = 240
    }
}
