/*
 * Protobuf record of an alliance station: its ownership and cluster placement, its subtype, level
 * and upgrade flag, and the plastic, alloy and exo contributed to it. It also keeps a state code,
 * a galaxy slot and timestamps for ring changes, repair start and deactivation. It implements
 * ICommon and IAllianceStationData.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AllianceStationCommon : ICommon, IAllianceStationData
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }
        [ProtoMember(2)]
        public Guid AllianceId { get; set; }
        [ProtoMember(3)]
        public Guid ClusterId { get; set; }
        [ProtoMember(4)]
        public Guid RepairId { get; set; }
        [ProtoMember(5)]
        public int SubType { get; set; }
        [ProtoMember(6)]
        public int Level { get; set; }
        [ProtoMember(7)]
        public bool IsUpgrading { get; set; }
        /// <summary>
        /// The three contribution totals are separate signed ints per resource; nothing here keeps
        /// them non-negative or caps them.
        /// </summary>
        [ProtoMember(8)]
        public int PlasticContributed { get; set; }
        [ProtoMember(9)]
        public int AlloyContributed { get; set; }
        [ProtoMember(10)]
        public int ExoContributed { get; set; }
        /// <summary>
        /// State is a plain int code; its values are not defined in this class.
        /// </summary>
        [ProtoMember(11)]
        public int State { get; set; }
        [ProtoMember(12)]
        public DateTime LastRingChangedTime { get; set; }
        [ProtoMember(13)]
        public int GalaxySlotNumber { get; set; }
        [ProtoMember(14)]
        public DateTime RepairStartedTime { get; set; }
        [ProtoMember(15)]
        public DateTime DeactivationTime { get; set; }
    }
}
