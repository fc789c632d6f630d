/*
 * Event sub-kinds numbered 0 to 12 in declaration order. Every alias below points at one of the
 * first five members, so several naming schemes share the values 0 to 4.
 */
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
        EventFast,
        Cluster,
        Invasion,
        Warzone,
        ExposedShipment,
        DeepSpace,
        LootGoblin,
        Tutorial,
        /// <summary>
        /// Three alias sets map onto the same five values: None, EXTERNAL_LINK and StandardEvent
        /// are all 0, Temple's value, and Boss, SUPER_SPACE_GEMS and RaceEvent are all 4.
        /// </summary>
        None = Temple,
        Normal = ShipDerelic,
        Strong = BotsRelay,
        Advanced = RelicTransport,
        Boss = BotsLab,
        EXTERNAL_LINK = Temple,
        PIRATE_SHIP = ShipDerelic,
        DOUBLE_SPACE_GEMS = BotsRelay,
        TRIPLE_SPACE_GEMS = RelicTransport,
        SUPER_SPACE_GEMS = BotsLab,
        StandardEvent = Temple,
        AllianceEvent = ShipDerelic,
        GodEvent = BotsRelay,
        PlayerEvent = RelicTransport,
        RaceEvent = BotsLab,
    }
}
