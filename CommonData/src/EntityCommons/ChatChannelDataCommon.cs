/*
 * Protobuf message for one chat channel: an auth string, its messages and the target id it belongs
 * to.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class ChatChannelDataCommon
    {
        [ProtoMember(1)]
        public String Auth { get; set; }
        [ProtoMember(2)]
        public ChatMessageCommon[] Messages { get; set; }

        [ProtoMember(3)]
        public Guid TargetId { get; set; }
    }
}
