/*
 * Achievement kinds keyed by fixed numbers, with many alias names that share those numbers.
 * Parsing any alias gives the same number. Enum.ToString on a shared value may return any of its
 * names, so code should compare values rather than strings.
 */
namespace CommonData.TypeEnums {
    public enum AchievementType {
        LootXCredit = 0,
        LootXPlastic = 1,
        LootXAlloy = 2,
        LootXExo = 3,
        UpgradePlanet = 4,
        DefeatPlayer = 5,
        GainAchievementPoints = 6,
        DefeatBots = 7,
        DonatePlastic = 8,
        DonateAlloy = 9,
        DonateExo = 10,
        ResearchUpgrade = 11,
        DoDailyTask = 12,
        /// <summary>
        /// No member takes 13; the numbering jumps from 12 to 14.
        /// </summary>
        SuccesfullyCompeleteEvent = 14,
        DefeatOverseer = 15,
        /// <summary>
        /// Implicitly 16, one past DefeatOverseer.
        /// </summary>
        BottaniumCrops,
        Credit = LootXCredit,
        Plastic = LootXPlastic,
        Alloy = LootXAlloy,
        Exo = LootXExo,
        DonatedPlastic = DonatePlastic,
        DonatedAlloy = DonateAlloy,
        DonatedExo = DonateExo,
        OverseersKilled = DefeatOverseer,
        AchievementPoints = GainAchievementPoints,
        DailyTask = DoDailyTask,
        // The client's names of contract members that it counts (a raid won, a player's base
        // defeated, a unit type's upgrade finished): the contract's numbers carry them.
        Raids = SuccesfullyCompeleteEvent,
        BaseDefence = DefeatPlayer,
        UpgradedStats = ResearchUpgrade,
        /// <summary>
        /// From here each name maps, in order, onto the values 0 through 15, skipping 13: Dummy is
        /// 0, DeltaLevel 12, WarpgateAssault 14 and CoreExtract 15.
        /// </summary>
        Dummy = LootXCredit,
        ResourceProduction = LootXPlastic,
        ResourceTax = LootXAlloy,
        Market = LootXExo,
        Upgrade = UpgradePlanet,
        Lab = DefeatPlayer,
        Building = GainAchievementPoints,
        Debris = DefeatBots,
        Attack = DonatePlastic,
        Battle = DonateAlloy,
        Level = DonateExo,
        Invasion = ResearchUpgrade,
        DeltaLevel = DoDailyTask,
        WarpgateAssault = SuccesfullyCompeleteEvent,
        CoreExtract = DefeatOverseer,
    }
}
