/*
 * Chat channel payload: a channel name plus SerializedMessages, where each element is one message
 * already serialized to its own byte array.
 */
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class GlobalChatChannelDataCommon
    {
        [ProtoMember(1)]
        public string ChannelName { get; set; }

        [ProtoMember(2)]
        public byte[][] SerializedMessages { get; set; }
    }
}
