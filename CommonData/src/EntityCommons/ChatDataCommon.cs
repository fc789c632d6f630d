/*
 * Protobuf container pairing the per-channel chat data array with a single global channel's data.
 */
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class ChatDataCommon
    {
        [ProtoMember(1)]
        public ChatChannelDataCommon[] ChatChannelDatas { get; set; }
        [ProtoMember(2)]
        public GlobalChatChannelDataCommon GlobalChatChannelData { get; set; }
    }
}
