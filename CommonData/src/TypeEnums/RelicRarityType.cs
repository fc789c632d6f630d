/*
 * Relic rarities numbered 0 to 5 by position, Normal through Neutral.
 */
namespace CommonData.TypeEnums
{
    public enum RelicRarityType
    {
        Normal,
        Rare,
        Unique,
        Order,
        Chaos,
        Neutral,
    }
}
