/*
 * Serializable record pairing a loot ship id with its start time, marked as ICommon.
 */
using System;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class SocialAttackLootShipCommon : ICommon
    {
        [ProtoMember(1)]
        public Guid LootShipId { get; set; }

        [ProtoMember(2)]
        public DateTime StartTime { get; set; }
    }
}
