/*
 * Pairs a loot ship with an array of event rewards, the same shape RaidLootCommon uses with raid
 * rewards.
 */
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class EventLootShipRewardsCommon
    {
        [ProtoMember(1)]
        public SocialAttackLootShipCommon LootShip { get; set; }
        
        [ProtoMember(2)]
        public EventRewardCommon[] EventRewards { get; set; }
    }
}
