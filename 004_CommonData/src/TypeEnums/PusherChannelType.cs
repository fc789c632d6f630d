namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values from zero; append only.
    /// </summary>
    public enum PusherChannelType
    {
        PlayerToPlayer,
        Alliance,
        Cluster,
        EventInstance,
        PlayerPersonal,
        EventInstancePresence,
        Global,
        PlayerChat,
        AllianceChat,
        ClusterChat,
        EventInstanceChat,
        StartBattleEventInstancePresence,
        GlobalChat,
    }
}
