/*
 * Public channel named by the caller. It has no target (Guid.Empty), is not stored on the device,
 * and starts from the messages passed to the constructor. Messages from anyone other than the
 * local player are marked so the "show more" button is enabled.
 */
using System;
using LpClient.GameEvents;
using LpClient.PusherChannelWrapper.PushChannel;

namespace LpClient.ChatSystem.ChatChannels
{
    using CommonData.EntityCommons;

    public class GlobalChatChannel : ChatChannel
    {
        private readonly string _channelName;

        public GlobalChatChannel(ChatPushChannel chatPushChannel, string channelName, ChatMessageCommon[] chatMessages)
            : base(chatPushChannel)
        {
            _channelName = channelName;
            // Subscribed before Init, so live messages go through the same AddMessage override as
            // the initial ones.
            chatPushChannel.OnChatMessageEvent += AddMessage;
            Init(chatMessages);
        }

        public override string ChannelName
        {
            get { return _channelName; }
        }

        public override Guid TargetId { get { return Guid.Empty; } }

        protected override bool ShouldPersist { get { return false; } }
        public override void AddMessage(ChatMessageBase chatMessage)
        {
            // The flag is set on the message object itself, then the base method filters and
            // appends it. GetDisplayConfig reads the flag later.
            if (chatMessage.PlayerId != ClientCache.OwnPlayer.Id)
            {
                chatMessage.ShowMoreButtonActive = true;
            }
            base.AddMessage(chatMessage);
        }
    }
}
