/*
 * Holds the loot ship id, the raid id and a bool callback as public fields, all assigned in the
 * constructor and reassignable afterwards.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents.RaidRewardEvents
{
    public class RaidRewardClaimEvent : GameEvent
    {
        public Guid RaidLootShipId;
        public Guid RaidId;
        public Action<bool> CallBack;

        public RaidRewardClaimEvent(Guid raidLootShipId, Guid raidId, Action<bool> callBack)
        {
            RaidLootShipId = raidLootShipId;
            RaidId = raidId;
            CallBack = callBack;
        }
    }
}
