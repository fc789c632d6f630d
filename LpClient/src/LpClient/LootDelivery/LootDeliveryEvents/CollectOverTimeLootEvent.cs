/*
 * Carries a request to collect the resources that one capture loot ship has built up over time. It
 * is fired by LootDeliveryManager when a capture ship is delivered.
 */
using System;
using CommonData.TypeEnums;
using LpClient.GameEvents;

namespace LpClient.LootDelivery.LootDeliveryEvents
{
    public class CollectOverTimeLootEvent : GameEvent
    {
        public CollectOverTimeLootEvent(LootShipType type, Guid lootShipId, Action<bool> callBack)
        {
            Type = type;
            LootShipId = lootShipId;
            CallBack = callBack;
        }

        public LootShipType Type { get; set; }
        public Guid LootShipId { get; set; }
        /// <summary>
        /// Called with a success flag; the manager's handler credits the resources and refreshes
        /// the capture ships.
        /// </summary>
        public Action<bool> CallBack { get; set; }            
    }
}
