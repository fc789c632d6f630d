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
        Inactive
    }
}
