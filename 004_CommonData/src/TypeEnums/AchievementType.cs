namespace CommonData.TypeEnums {
    /// <summary>
    /// Values are stored and exchanged as numbers, so never renumber; 13 is unused and must not be
    /// reused carelessly.
    /// </summary>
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
        SuccesfullyCompeleteEvent = 14,
        DefeatOverseer = 15,
        Dummy,
        ResourceProduction,
        ResourceTax,
        Market,
        Upgrade,
        Lab,
        Building,
        Debris,
        Attack,
        Battle,
        Level,
        Invasion,
        DeltaLevel,
        WarpgateAssault,
        CoreExtract,
    }
}
