namespace CommonData.TypeEnums.Events {
    /// <summary>
    /// Byte-backed; NonEvent at 100 marks no event.
    /// </summary>
    public enum EventType : byte {
        BigEvent = 0,
        FreeForAll = 1,
        Alliance = 2,
        NonEvent = 100,
        Chat,
        Planet,
        Social,
        AdminMessage,
        TARGETED,
        GLOBAL,
        RANDOM,
        ERROR,
        Instance,
        Offence,
        AllianceChallenge,
        Boss,
        BotChallenge,
        Encounter,
        Guardian,
        Permanent,
        QuestContainer,
        Random,
        Royal,
        TournamentEvent,
        Personal,
        Big = BigEvent,
        Ffa = FreeForAll,
        DisasterAlliance = Alliance,
        None = NonEvent,
        // The chat's names: an FFA's chat opens by its instance id, a big event's by its own id.
        Guid = FreeForAll,
        Instanced = BigEvent,
    }
}
