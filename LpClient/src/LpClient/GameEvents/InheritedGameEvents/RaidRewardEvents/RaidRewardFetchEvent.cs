/*
 * Holds a loot ship and a callback taking a flag and raid loot; the constructor needs "this."
 * because the lowercase field shares the parameter's name.
 */
using CommonData.EntityCommons;
using System;

namespace LpClient.GameEvents.InheritedGameEvents.RaidRewardEvents
{
    public class RaidRewardFetchEvent : GameEvent
    {
        public SocialAttackLootShipCommon raidLootShip;
        public Action<bool, RaidLootCommon> CallBack;

        public RaidRewardFetchEvent(SocialAttackLootShipCommon raidLootShip, Action<bool, RaidLootCommon> callBack)
        {
            this.raidLootShip = raidLootShip;
            CallBack = callBack;
        }
    }
}
