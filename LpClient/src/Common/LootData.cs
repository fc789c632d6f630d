/*
 * Pairs an integer loot amount with the LootShipType it applies to.
 */
using CommonData.TypeEnums;

namespace Common
{
    public struct LootData
    {
        public int LootAmount { get; set; }
        public LootShipType LootType { get; set; }
    }
}
