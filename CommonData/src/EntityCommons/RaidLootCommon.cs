/*
 * Pairs a loot ship with an array of raid rewards, the same shape EventLootShipRewardsCommon uses
 * for events.
 */
using System;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class RaidLootCommon
    {
        [ProtoMember(1)]
        public SocialAttackLootShipCommon LootShip { get; set; }

        [ProtoMember(2)]
        public RaidRewardCommon[] RaidRewards { get; set; }
    }
}
