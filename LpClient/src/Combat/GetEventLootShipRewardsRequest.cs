/*
 * Requests the event loot ship rewards list. The constructor adds no parameters, so only the
 * GetEventLootShipRewards subcode identifies the call, and the callback gets an
 * EventLootShipRewardsCommon array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat
{
    public class GetEventLootShipRewardsRequest : GameNetworkRequest<EventLootShipRewardsCommon[]>
    {
        public GetEventLootShipRewardsRequest(Action<short, EventLootShipRewardsCommon[]> callBack)
            : base(callBack)
        {
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetEventLootShipRewards; } }
    }
}
