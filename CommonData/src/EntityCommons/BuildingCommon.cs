/*
 * Protobuf record of one building. It stores the owner, type, state, level, map position, update
 * and gather timestamps, upgrade flag, current amount and squad number. It implements ICommon and
 * IBuildingData.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class BuildingCommon : ICommon, IBuildingData
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }
        [ProtoMember(2)]
        public Guid PlayerId { get; set; }
        /// <summary>
        /// Type, State and Level are bytes, so each holds only 0–255.
        /// </summary>
        [ProtoMember(3)]
        public Byte Type { get; set; }

        [ProtoMember(4)]
        public Byte State { get; set; }
        [ProtoMember(5)]
        public Byte Level { get; set; }
        /// <summary>
        /// Position is held as two single-precision floats, not grid integers.
        /// </summary>
        [ProtoMember(6)]
        public Single PositionX { get; set; }
        [ProtoMember(7)]
        public Single PositionY { get; set; }

        [ProtoMember(8)]
        public DateTime UpdateTimeStamp { get; set; }
        [ProtoMember(9)]
        public DateTime LastGatheredTimeStamp { get; set; }
        [ProtoMember(10)]
        public Boolean IsUpgrading { get; set; }

        /// <summary>
        /// CurrentAmount is a signed int; how it relates to LastGatheredTimeStamp is not computed
        /// here.
        /// </summary>
        [ProtoMember(11)]
        public int CurrentAmount { get; set; }

        [ProtoMember(12)]
        public Int32 SquadNumber { get; set; }
    }
}
