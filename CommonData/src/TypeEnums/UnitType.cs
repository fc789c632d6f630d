namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values; append new units at the end.
    /// </summary>
    public enum UnitType
    {
        Fighter,
        Tank,
        Sniper,
        FixBot,
        Stealth,
        Rocketeer,
        AntiShield,
        TeslaGuy,
        Tesla,
        Shield,
        MarketPlace,
        AlloySpitter,
        EliteAlloySpitter,
        AssaultGroundtrooper,
        EliteAssaultGroundtrooper,
        PlasticTwister,
        ElitePlasticTwister,
        Infantry,
        Fixer,
        Rocket,
        Hangar,
        DamageDealerRestricted,
        Cannon,
        ArcherUnit,
        Dragon,
        Cleric,
        Mobster,
        Boar,
        Transport,
        // The combat's names of the first units (its unit, projectile and shoot factories).
        BasicSoldierBot = Fighter,
        EnforcerBot = Tank,
        SweeperBot = Sniper,
        AntiAir = AntiShield,
        TeslaRunner = TeslaGuy,
        RepairBot = FixBot,
        // The unit windows' names of the same units (the portal's trainable six).
        Healer = FixBot,
        BarrierProjector = AntiShield,
        DamageDealerTierTwo = Sniper,
        DamageDealer1 = Fighter,
        DamageDealer2 = Tank,
        DamageDealerDroid = TeslaGuy,
    }
}
