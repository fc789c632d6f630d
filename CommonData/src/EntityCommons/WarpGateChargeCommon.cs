/*
 * Serializable warp gate charge state: the alliance and station, the seconds charged so far, when
 * charging started and whether it is charging now.
 */
using ProtoBuf;
using System;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class WarpGateChargeCommon
    {
        [ProtoMember(1)]
        public Guid AllianceId { get; set; }

        [ProtoMember(2)]
        public Guid StationId { get; set; }

        [ProtoMember(3)]
        public int SecondsCharged { get; set; }

        [ProtoMember(4)]
        public DateTime ChargeStarted { get; set; }

        [ProtoMember(5)]
        public bool IsCharging { get; set; }
    }
}
