/*
 * Two 16-bit counters, participants and progress. Values outside -32768 to 32767 cannot be held by
 * these short properties.
 */
using ProtoBuf;
using System;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class EventStatusCommon
    {
        [ProtoMember(1)]
        public short Participants { get; set; }
        
        [ProtoMember(2)]
        public short Progress { get; set; }
    }
}
