/*
 * Protobuf record placing one cluster, by id, at integer X and Y coordinates.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ClusterCommon
    {
        [ProtoMember(1)]
        public Guid ClusterId { get; set; }
        [ProtoMember(2)]
        public int PositionX { get; set; }
        [ProtoMember(3)]
        public int PositionY { get; set; }
    }
}
