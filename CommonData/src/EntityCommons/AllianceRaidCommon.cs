/*
 * Protobuf record of one raid between alliances. It stores the attacker's id and name, the raid
 * and target ids, the start and end times, a completion flag, progress, and the cluster and area
 * the raid happens in.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AllianceRaidCommon : IAllianceRaidData
    {
        [ProtoMember(1)]
        public Guid AttackerAllianceId { get; set; }
        [ProtoMember(2)]
        public string AttackerAllianceName { get; set; }
        [ProtoMember(3)]
        public Guid AllianceRaidId { get; set; }
        [ProtoMember(4)]
        public Guid TargetAllianceId { get; set; }
        [ProtoMember(5)]
        public Guid TargetId { get; set; }
        [ProtoMember(6)]
        public DateTime StartTime { get; set; }
        [ProtoMember(7)]
        public DateTime EndTime { get; set; }
        [ProtoMember(8)]
        public bool IsCompleted { get; set; }
        /// <summary>
        /// A byte, so progress cannot go beyond 255; the scale of the value is not defined here.
        /// </summary>
        [ProtoMember(9)]
        public byte Progress { get; set; }
        /// <summary>
        /// ClusterId and AreaId come last as members 10 and 11, so records written without them
        /// still read, with default values.
        /// </summary>
        [ProtoMember(10)]
        public Guid ClusterId { get; set; }
        [ProtoMember(11)]
        public int AreaId { get; set; }
    }
}
