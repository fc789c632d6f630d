namespace CommonData.TypeEnums {
    /// <summary>
    /// Active is 0, then numbering jumps to UnderAttack at 2, so Broken is 3 and Inactive is 6; 1
    /// is unused.
    /// </summary>
    public enum StationState
    {
        Active,
        UnderAttack = 2,
        Broken,
        BecomingInactive,
        Repairing,
        Inactive,
        Off,
        Idle,
        Tax,
        Transferring,
        BecomingBroken,
        Deactivated,
        Operational,
        Uncolonized,
        ContinuousHeal,
        Attackable,
        PreActive,
        NotActive,
        PendingActivate,
        Absent,
        Undefended,
        Constructing,
        Paused,
        Deactivating,
        WonByAttacker,
        Disabled,
        Raiding,
        Destroyed,
        Normal,
        AlienOwned,
        BeingUpgraded,
        Defended,
        OutOfEnergy,
        DeactivateCharging,
        BeingRepaired = Repairing,
        Burning = Repairing,
        // A station that its alliance owns and runs: the state that the client's founding gives a
        // station (and a booster station's boost reads as usable).
        AllianceOwned = Active,
    }
}
