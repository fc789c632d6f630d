/*
 * Serializable galaxy location: a cluster id, an area id and a slot number.
 */
using System;
using ProtoBuf;

namespace CommonData
{
    [Serializable]
    [ProtoContract]
    public class GalaxyPositionData
    {
        [ProtoMember(1)]
        public Guid ClusterId { get; set; }

        [ProtoMember(2)]
        public int AreaId { get; set; }

        [ProtoMember(3)]
        public int Slot { get; set; }
    }
}
