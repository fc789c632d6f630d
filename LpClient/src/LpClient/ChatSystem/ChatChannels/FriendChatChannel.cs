/*
 * Private chat with one friend, named from the player's id and the friend's id. Its history is
 * merged with and saved to device storage. The constructor copies the friend's online status,
 * keeps it up to date from the push channel, and loads the supplied messages at once. It reloads
 * history on subscription only when the caller says the channel is not yet initialized. Live
 * messages go through AddNewMessage, so listeners also get OnNewMessageAdded.
 */
using System;
using Common.Constants;
using Common.Logic;
using CommonData.EntityCommons;
using LpClient.ChatSystem.FriendList;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels;

namespace LpClient.ChatSystem.ChatChannels
{
    public class FriendChatChannel : ChatChannel
    {
        private readonly Guid _playerId;
        public event FriendEventHandler OnOnlineStatusChanged = delegate { };
        public FriendChatChannel(
            FriendPushChannel friendPushChannel,
            Guid playerId,
            Guid friendId,
            string friendName,
            bool isInitilized,
            ChatMessageCommon[] chatMessages)
            : base(friendPushChannel)
        {
            // These are assigned before Init, because Init's storage step calls ChannelName, which
            // needs _playerId and FriendId.
            _playerId = playerId;
            FriendId = friendId;
            FriendName = friendName;

            // Initialize online status
            FriendIsOnline = friendPushChannel.IsFriendOnline;

            // Attach online status on change
            friendPushChannel.OnOnlineStatusChanged += friendIsOnline =>
                                                                       {
                                                                           // Updates the stored value before raising the event,
                                                                           // so handlers read the new status.
                                                                           FriendIsOnline = friendIsOnline;
                                                                           OnOnlineStatusChanged();
                                                                       };


            friendPushChannel.OnChatMessageEvent += AddNewMessage;
            if(!isInitilized)
                friendPushChannel.OnChannelSubscribed += HandleChannelSubscribed;
            Init(chatMessages);
        }

        public Guid FriendId { get; private set; }
        public string FriendName { get; private set; }
        public override string ChannelName 
        { get { 
            return PusherChannelResolver.GetPlayerChatChannelName(_playerId, FriendId);
        }}
        public bool FriendIsOnline { get; private set; }
        public override Guid TargetId { get { return FriendId; } }

        protected override bool ShouldPersist { get { return true; } }

        public override void AddMessage(ChatMessageBase chatMessage)
        {
            // Event invite messages are shown under the friend's name, which is set before the
            // base filter and append run.
            if (chatMessage is EventInvitePushMessageAdapter)
            {
                chatMessage.Name = FriendName;
            }
            base.AddMessage(chatMessage);
        }

        private void TrimExcess()
        {
            while (ChatMessageList.Count > Conf.Instance.ChatConstant.MaxChatEntriesOnChannel)
                ChatMessageList.RemoveAt(0);
        }
    }
}
