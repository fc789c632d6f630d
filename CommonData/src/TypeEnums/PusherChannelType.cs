/*
 * Push channel kinds numbered 0 to 6 in declaration order.
 */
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
        /// <summary>
        /// Each chat-style alias equals one channel, for example AllianceChat is 1 and
        /// StartBattleEventInstancePresence is 5.
        /// </summary>
        PlayerChat = PlayerToPlayer,
        AllianceChat = Alliance,
        ClusterChat = Cluster,
        EventInstanceChat = EventInstance,
        StartBattleEventInstancePresence = EventInstancePresence,
        GlobalChat = Global,
    }
}
