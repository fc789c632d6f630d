/*
 * Loot ship kinds numbered from Plastic at 0. Casting by number to CurrencyType pairs different
 * resources: LootShipType.Plastic (0) is CurrencyType.Credit.
 */
namespace CommonData.TypeEnums {
    public enum LootShipType {
        Plastic,
        Exo,
        Alloy,
        Credit,
        Utility,
        Metal,
        Worker,
        Crystal,
        Food,
        /// <summary>
        /// Every name from here aliases Credit, Plastic, Alloy or Exo.
        /// </summary>
        Credits = Credit,
        CreditShip = Credit,
        PlasticShip = Plastic,
        AlloyShip = Alloy,
        ExoShip = Exo,
        CreditLootShip = Credit,
        AlloyLootShip = Alloy,
        PlasticLootShip = Plastic,
        ExoLootShip = Exo,
    }
}
