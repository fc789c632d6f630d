namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values; append only.
    /// </summary>
    public enum RelicState
    {
        Active,
        BecomingInactive,
        Inactive,
        UnderAttack
    }
}
