namespace CommonData.TypeEnums {
    /// <summary>
    /// Order differs from CurrencyType, so do not cast between them.
    /// </summary>
    public enum LootShipType {
        Plastic,
        Exo,
        Alloy,
        Credit,
        CreditShip,
        PlasticShip,
        AlloyShip,
        ExoShip,
        CreditLootShip,
        AlloyLootShip,
        PlasticLootShip,
        ExoLootShip,
        Utility,
        Credits,
        Metal,
        Worker,
        Crystal,
        Food,
    }
}
