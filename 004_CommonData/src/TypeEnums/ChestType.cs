namespace CommonData.TypeEnums
{
    /// <summary>
    /// Gaps group chest kinds: base rarities, event chests from 100, raid chests from 200.
    /// </summary>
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
        NONE,
        DAILY,
        ATTACK_CHEST,
        RESEARCH_CLOSE_CALL_CHEST,
        GEM_ACQUISITION_CHEST,
        SOCIAL_CHEST,
        REFERRAL_CHEST,
        PVP_CHEST,
        EXPLORATION_REWARD_ITEM,
        EXPLORATION_REWARD_INSTANT,
        Kral,
        DailyTaskBronze,
        DailyTaskSilver,
        DailyTaskGold,
        Bronze,
        Silver,
        Gold,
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
    }
}
