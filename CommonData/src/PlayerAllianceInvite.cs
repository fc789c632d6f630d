/*
 * Protobuf record of an alliance invitation: sender, target player, alliance and send time. It has
 * no [Serializable] attribute, so serializers that require that attribute will not accept it.
 */
using ProtoBuf;
using System;

namespace CommonData
{
    [ProtoContract]
    public class PlayerAllianceInvite
    {
        [ProtoMember(1)]
        public string InviterName { get; set; }

        [ProtoMember(2)]
        public Guid InviterId { get; set; }

        [ProtoMember(3)]
        public string TargetName { get; set; }

        [ProtoMember(4)]
        public Guid TargetPlayerId { get; set; }

        [ProtoMember(5)]
        public DateTime SentTime { get; set; }

        [ProtoMember(6)]
        public string AllianceName { get; set; }

        [ProtoMember(7)]
        public Guid AllianceId { get; set; }
    }
}
