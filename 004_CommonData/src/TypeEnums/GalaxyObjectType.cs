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
        /// <summary>
        /// The bots' (AI) planets, named Bots by the client.
        /// </summary>
        Bots = Ai,
    }
}
