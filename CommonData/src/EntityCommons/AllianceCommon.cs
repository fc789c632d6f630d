/*
 * Protobuf record of an alliance: its cluster and area placement, id, name, credit, level and
 * points. It implements ICommon and IAllianceData so it can be handled through those interfaces.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AllianceCommon : ICommon, IAllianceData
    {
        [ProtoMember(1)]
        public Guid ClusterId { get; set; }
        [ProtoMember(2)]
        public int AreaId { get; set; }
        [ProtoMember(3)]
        public Guid Id { get; set; }
        [ProtoMember(4)]
        public string Name { get; set; }
        [ProtoMember(5)]
        public int AllianceCredit { get; set; }
        /// <summary>
        /// A byte, so the level is limited to 0–255.
        /// </summary>
        [ProtoMember(6)]
        public Byte Level { get; set; }
        [ProtoMember(7)]
        public int AlliancePoints { get; set; }
    }
}
