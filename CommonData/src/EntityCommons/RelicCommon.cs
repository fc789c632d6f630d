/*
 * Serializable relic snapshot: its id, type and level, a boost value, an integer state and the
 * time it deactivates, each under a fixed protobuf tag.
 */
using ProtoBuf;
using System;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class RelicCommon
    {
        [ProtoMember(1)]
        public Guid RelicId { get; set; }

        [ProtoMember(2)]
        public int Boost { get; set; }

        [ProtoMember(3)]
        public int State { get; set; }

        [ProtoMember(4)]
        public int RelicType { get; set; }

        [ProtoMember(5)]
        public int Level { get; set; }

        [ProtoMember(6)]
        public DateTime DeactivationTime { get; set; }
    }
}
