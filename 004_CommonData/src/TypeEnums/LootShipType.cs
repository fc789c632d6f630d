namespace CommonData.TypeEnums {
    /// <summary>
    /// Order differs from CurrencyType, so do not cast between them.
    /// </summary>
    public enum LootShipType {
        Plastic,
        Exo,
        Alloy,
        Credit,
    }
}
