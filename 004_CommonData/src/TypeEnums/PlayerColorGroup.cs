namespace CommonData.TypeEnums {
    /// <summary>
    /// Byte-backed colour group; keep numbers fixed.
    /// </summary>
    public enum PlayerColorGroup : byte {
        Default = 0,
        Premium = 1,
        Relic = 2,
    }
}
