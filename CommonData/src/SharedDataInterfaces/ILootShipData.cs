/*
 * Contract for a loot ship's type and its last delivery time.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface ILootShipData
    {
        int LootShipType { get; set; }

        DateTime LastDelivered { get; set; }
    }
}
