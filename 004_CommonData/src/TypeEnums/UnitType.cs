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
        TeslaGuy
    }
}
