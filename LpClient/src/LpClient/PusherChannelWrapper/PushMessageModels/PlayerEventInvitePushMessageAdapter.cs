/*
 * Concrete player event invitation that keeps the base message text and display, and tags
 * JSON-built entries as ChatMessageType.EventInvite.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.PusherChannelWrapper.PushMessageModels
{
    public class PlayerEventInvitePushMessageAdapter : EventInvitePushMessageAdapter
    {
        public PlayerEventInvitePushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public PlayerEventInvitePushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.EventInvite;
        }
    }
}
