/*
 * Protobuf message moving one building, by id, to new float X and Y coordinates. It has no
 * [Serializable] attribute, unlike most records here.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class BuildingMovementCommon
    {
        [ProtoMember(1)]
        public Guid BuildingId { get; set; }
        [ProtoMember(2)]
        public Single X { get; set; }
        [ProtoMember(3)]
        public Single Y { get; set; }
    }
}
