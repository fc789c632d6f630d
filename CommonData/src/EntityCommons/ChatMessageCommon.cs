/*
 * Protobuf record of one chat message: text, a type code and the sender's id.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ChatMessageCommon
    {
        [ProtoMember(1)]
        public String Message { get; set; }
        /// <summary>
        /// The time is carried as a string of ticks, not as a DateTime, so readers must parse it.
        /// </summary>
        [ProtoMember(2)]
        public String Ticks { get; set; }
        [ProtoMember(3)]
        public int MessageType { get; set; }
        [ProtoMember(4)]
        public Guid PlayerId { get; set; }
    }
}
