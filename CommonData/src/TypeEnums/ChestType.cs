/*
 * Chest kinds with sparse explicit values (0–2, 25, 50, 100–102, 200–201), followed by implicit
 * members and then alias names. Several aliases share one value, so a value turned into a string
 * may come back under any of its names.
 */
namespace CommonData.TypeEnums
{
    public enum ChestType
    {
        Normal = 0,
        Rare = 1,
        Unique = 2,
        Day30Chest = 25,
        Overseer = 50,
        EventNormal = 100,
        EventRare = 101,
        EventUnique = 102,
        RaidLoser = 200,
        RaidWinner = 201,
        /// <summary>
        /// Implicit values continue from RaidWinner: Kral is 202, and so on up to Chest1 at 209.
        /// </summary>
        Kral,
        AllianceBuildingWin,
        AllianceBuildingLose,
        Small,
        CombatVictory,
        AllianceBuildingVictory,
        Event,
        Chest1,
        WON_RAID_CHEST = RaidWinner,
        LOST_RAID_CHEST = RaidLoser,
        OverseerChest = Overseer,
        /// <summary>
        /// These upper-case names map in order onto the explicit values 0 through 201. For example,
        /// PVP_CHEST is EventUnique (102) and EXPLORATION_REWARD_INSTANT is RaidWinner (201).
        /// </summary>
        NONE = Normal,
        DAILY = Rare,
        ATTACK_CHEST = Unique,
        RESEARCH_CLOSE_CALL_CHEST = Day30Chest,
        GEM_ACQUISITION_CHEST = Overseer,
        SOCIAL_CHEST = EventNormal,
        REFERRAL_CHEST = EventRare,
        PVP_CHEST = EventUnique,
        EXPLORATION_REWARD_ITEM = RaidLoser,
        EXPLORATION_REWARD_INSTANT = RaidWinner,
        // The three base rarities are the daily tasks' chests of three, four and five completed tasks.
        DailyTaskBronze = Normal,
        DailyTaskSilver = Rare,
        DailyTaskGold = Unique,
        Bronze = Normal,
        Silver = Rare,
        Gold = Unique,
    }
}
