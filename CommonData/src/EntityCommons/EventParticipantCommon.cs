/*
 * Protobuf record of one event participation: the event Guid, integer type and subtype, and a won
 * flag. Zero and false values are omitted on the wire by default.
 */
using System;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class EventParticipantCommon
    {
        [ProtoMember(1)]
        public Guid EventId { get; set; }
        
        [ProtoMember(2)]
        public int EventType { get; set; }
        
        [ProtoMember(3)]
        public int EventSubType { get; set; }
        
        [ProtoMember(4)]
        public bool IsWon { get; set; }
    }
}
