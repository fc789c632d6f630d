/*
 * Relic states numbered 0 to 22 in declaration order, with no aliases, so each name has its own
 * value.
 */
namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values; append only.
    /// </summary>
    public enum RelicState
    {
        Active,
        BecomingInactive,
        Inactive,
        UnderAttack,
        AlienOwned,
        NeverSecured,
        Defended,
        Secured,
        Absent,
        Undefended,
        Constructing,
        Paused,
        Open,
        Closed,
        Raided,
        /// <summary>
        /// Similar-looking states stay distinct: InRaid is 15 and UnderRaid is 20, while Inactive
        /// is 2 and Deactivated is 16.
        /// </summary>
        InRaid,
        Deactivated,
        Idle,
        Deactivating,
        Activating,
        UnderRaid,
        OnCooldown,
        Captured,
    }
}
