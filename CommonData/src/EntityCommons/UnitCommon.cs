/*
 * Serializable state of one unit: its id, owning player and dropship, byte type and level, and
 * build progress as a build-time level, a timestamp and an IsBuilding flag. It implements
 * IUnitData member for member and is marked as ICommon.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class UnitCommon : ICommon, IUnitData
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public Guid PlayerId { get; set; }

        [ProtoMember(3)]
        public Guid DropshipId { get; set; }

        [ProtoMember(4)]
        public byte Type { get; set; }

        [ProtoMember(5)]
        public byte Level { get; set; }

        [ProtoMember(6)]
        public int BuildTimeLevel { get; set; }

        [ProtoMember(7)]
        public DateTime BuildTimeStamp { get; set; }

        [ProtoMember(8)]
        public bool IsBuilding { get; set; }
    }
}
