namespace CommonData.TypeEnums.Events {
    /// <summary>
    /// Names match BuildingType members but the numbers differ, so map by name.
    /// </summary>
    public enum EventSubType
    {
        Temple,
        ShipDerelic,
        BotsRelay,
        RelicTransport,
        BotsLab,
    }
}
