/*
 * Carries an event-chest collection request for one loot ship: the ship and chest ids, plus a
 * callback that receives a success flag and the chest data.
 */
using System;
using CommonData.EntityCommons;
using LpClient.GameEvents;

namespace LpClient.LootDelivery.LootDeliveryEvents
{
    public class CollectEventLootEvent : GameEvent
    {
        public CollectEventLootEvent(Guid lootShipId, Guid eventChestId, Action<bool, ChestCommon> callBack)
        {
            LootShipId = lootShipId;
            EventChestId = eventChestId;
            CallBack = callBack;
        }

        public Guid LootShipId { get; set; }
        public Guid EventChestId { get; set; }
        /// <summary>
        /// Receives a success flag and the chest that was collected.
        /// </summary>
        public Action<bool, ChestCommon> CallBack { get; set; }
    }
}
