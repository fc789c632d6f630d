/*
 * Protobuf record of a single event: its Guid and content key, a start and end DateTime, type and
 * subtype as integers, and done and won flags.
 */
using System;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class EventCommon
    {
        [ProtoMember(1)]
        public Guid EventId { get; set; }

        [ProtoMember(2)]
        public string ContentId { get; set; }
        
        [ProtoMember(3)]
        public DateTime StartTime { get; set; }
        
        [ProtoMember(4)]
        public DateTime EndTime { get; set; }
        
        /// <summary>
        /// EventType and EventSubType are plain ints here, while EventDataCommon stores them as
        /// enums. Protobuf encodes both forms as varints of the numeric value.
        /// </summary>
        [ProtoMember(5)]
        public int EventType { get; set; }
        
        [ProtoMember(6)]
        public bool IsDone { get; set; }
        
        [ProtoMember(7)]
        public bool IsWon { get; set; }
        
        [ProtoMember(8)]
        public int EventSubType { get; set; }
    }
}
