namespace CommonData.TypeEnums {
    /// <summary>
    /// NonStation at 100 marks the absence of a station, not a station kind.
    /// </summary>
    public enum AllianceStationType : byte {
        AllianceBank = 0,
        AllianceBoost = 1,
        AllianceSun = 2,
        ResourceBoostStation = 3,
        TroopBoostStation = 4,
        DefenceBoostStation = 5,
        WarpGateStation = 6,
        NonStation = 100,
    }
}
