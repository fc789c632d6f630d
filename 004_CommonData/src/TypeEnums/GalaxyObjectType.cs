namespace CommonData.TypeEnums {
    /// <summary>
    /// Byte-backed; map objects use 0 to 9, event kinds start at 100.
    /// </summary>
    public enum GalaxyObjectType : byte {
        Ai = 0,
        Player = 1,
        Alliance = 2,
        AllianceStation = 3,
        EventObject = 4,
        Empty = 5,
        AllianceFreeSlot = 6,
        Loading = 7,
        Relic = 8,
        Relay = 9,
        /// <summary>
        /// Each event kind has a Custom variant one value higher.
        /// </summary>
        BigEvent = 100,
        CustomBigEvent = 101,
        FfaEvent = 102,
        CustomFfaEvent = 103,
        AllianceEvent = 104,
        CustomAllianceEvent = 105,
<<<<<<< HEAD
        BasicPlanet,
        BossPlanet,
        AllianceArtifact,
        Station,
        Tutorial,
        Planet,
        LocalArea,
        LocalAreaFriend,
        AsteroidField,
        Event,
        DungeonStar,
        Bots,
        AI,
        Npc,
        StarSystem,
        Bot,
        Text,
        CampaignBot,
        AllianceMonument,
        BotAllianceMonument,
        Own,
        EventStation,
        SolarSystem,
        NonPlayerStation,
        UnOwnedSector,
        Black_Hole,
        Anomaly,
        Warp_Gate,
        NPC_InitialBase,
        Television,
        None,
        PlayerAlliance,
        Rune,
        Area,
        Portal,
        Person,
        SecondClusterStation,
        Constructor,
        Industry,
        ScienceLab,
        Mouth,
        AllianceMemberCommon,
        AllianceRelic,
        AllianceStationCommon,
        RelicCommon,
=======
        /// <summary>
        /// The bots' (AI) planets, named Bots by the client.
        /// </summary>
        Bots = Ai,
>>>>>>> battle-station
    }
}
