/*
 * Wraps incoming "chat:message" channel events into ChatMessageBase objects and raises them
 * through OnChatMessageEvent. AddChatMessageLocally raises the same event, so subscribers get
 * remote and local messages through one path. SendMessage publishes text under that same event
 * name.
 */
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels;

namespace LpClient.PusherChannelWrapper.PushChannel
{
    public class ChatPushChannel : PushChannel
    {
        /// <summary>
        /// Starts as an empty delegate so firing it needs no null check when nobody has subscribed.
        /// </summary>
        public event EventChatMessageDelegate OnChatMessageEvent = delegate{};

        public ChatPushChannel(PusherWrapper pusher, string channelName, string auth = "")
            : base(pusher, channelName, auth)
        {
            this.Channel.SubscribeToEvent("chat:message", (json) =>
            {
                var pushMessage = new ChatPushMessageAdapter(json);
                this.FireChatMessageEvent(pushMessage);
            });
        }

        public delegate void EventChatMessageDelegate(ChatMessageBase chatMessage);
        protected void FireChatMessageEvent(ChatMessageBase chatMessageBase)
        {
            this.OnChatMessageEvent(chatMessageBase);
        }

        public void SendMessage(string message)
        {
            // The completion callback is empty, so the send's outcome is never observed here.
            this.Channel.SendMessage("chat:message",
                                     message, () => { });
        }

        /// <summary>
        /// Add chat message for local 
        /// </summary>
        public void AddChatMessageLocally(ChatMessageBase chatMessageBase)
        {
            this.FireChatMessageEvent(chatMessageBase);
        }
    }
}
