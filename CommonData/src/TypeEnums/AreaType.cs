namespace CommonData.TypeEnums {
    /// <summary>
    /// Byte-backed area kind; existing values must keep their numbers.
    /// </summary>
    public enum AreaType : byte
    {
        Normal = 0x0,
        Alliance = 0x1,
        Event = 0x2,
        Empty = 0x3,
        Relay = 0x4,
        NeutralArea,
        Planet,
        Sector,
        Player,
        Darkness,
        DIVISION_PLANET,
        BATTLE_CENTER,
        Regular,
        Tutorial_FFA,
        TutorialSingleArea,
        TutorialGalaxyArea,
        ReservedRelay,
        SpaceTemple,
        GasCloud,
        EventArea = Event,
        EmptyArea = Empty,
        RelayArea = Relay,
        // The bots' search names the normal areas, where the bots stand, by their training name.
        OverseerTrain = Normal,
    }

}
