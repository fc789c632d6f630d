/*
 * Bundles a chest with its loot ship id, date, source, an alliance-donation flag and a bool
 * callback. Every property has a public setter, so a handler can change any of them after the
 * constructor has assigned all six.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    using System;

    using CommonData.EntityCommons;
    using CommonData.TypeEnums;

    public class RedeemChestEvent : GameEvent
    {
        public RedeemChestEvent(Guid lootShipId, ChestCommon chest, DateTime chestDate, ChestSourceType source, bool donateToAlliance, Action<bool> callBack)
        {
            LootShipId = lootShipId;
            Chest = chest;
            ChestDate = chestDate;
            Source = source;
            DonateToAlliance = donateToAlliance;
            CallBack = callBack;
        }

        public ChestCommon Chest { get; set; }
        public DateTime ChestDate { get; set; }
        public ChestSourceType Source { get; set; } 
        public bool DonateToAlliance { get; set; }
        public Action<bool> CallBack { get; set; }
        public Guid LootShipId { get; set; }
    }
}
