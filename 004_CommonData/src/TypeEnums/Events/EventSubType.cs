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
        None,
        Normal,
        Strong,
        Advanced,
        Boss,
        EXTERNAL_LINK,
        PIRATE_SHIP,
        DOUBLE_SPACE_GEMS,
        TRIPLE_SPACE_GEMS,
        SUPER_SPACE_GEMS,
        StandardEvent,
        AllianceEvent,
        GodEvent,
        PlayerEvent,
        RaceEvent,
        EventFast,
        Cluster,
        Invasion,
        Warzone,
        ExposedShipment,
        DeepSpace,
        LootGoblin,
        Tutorial,
    }
}
