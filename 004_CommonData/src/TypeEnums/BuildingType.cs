namespace CommonData.TypeEnums
{
    /// <summary>
    /// Members up to ReplicatorRelic take implicit values from zero, so new ones must go after
    /// ReplicatorRelic or every later value shifts.
    /// </summary>
    public enum BuildingType
    {
        Turret,
        Shield,
        ResearchLab,
        Barracks,
        AlloyCollector,
        AlloyContainer,
        Planet,
        Mine,
        Vault,
        Tesla,
        AllianceBank,
        AllianceBoost,
        LongDistanceAoe,
        Cannon,
        FastShooter,
        Corroder,
        BlackHole,
        Outpost,
        DroneBuilding,
        PlasticCollector,
        PlasticContainer,
        ExoCollector,
        ExoContainer,
        Radar,
        CreditCollector,
        CreditContainer,
        BotsLab,
        Temple,
        ShipDerelic,
        BotsRelay,
        RelicTransport,
        ResourceBoostStation,
        TroopBoostStation,
        DefenceBoostStation,
        WarpGateStation,
        ColaRelic,
        AlienRelic,
        BOTSRelic,
        ReplicatorRelic,

        /// <summary>
        /// NonBuilding is 100; the later explicit values 200, 101 and 102 do not follow declaration
        /// order.
        /// </summary>
        NonBuilding = 100,
        EventMain = 200,

        /// <summary>
        /// BotsPlanet and OverseerPlanet sit between NonBuilding and EventMain numerically despite
        /// being listed after EventMain.
        /// </summary>
        BotsPlanet = 101,
        OverseerPlanet = 102
    }
}
