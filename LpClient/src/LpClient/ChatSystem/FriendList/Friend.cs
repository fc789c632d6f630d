/*
 * Client model of one friend, built from FriendCommon data with an optional FriendChatChannel and
 * a nullable status. The message readers handle a missing channel by returning an empty array,
 * null or DateTime.MinValue. InitializeFriendChatChannel attaches a channel and relays its update
 * event as OnMessageAdded. A status change away from IncomingInvite removes the channel.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.ChatSystem.ChatChannels;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.Utility;
using LpClient.Utility.Generic;

namespace LpClient.ChatSystem.FriendList
{
    public class Friend
    {
        private readonly FriendCommon _friendCommon;

        public FriendChatChannel ChatChannel { get; private set; }
        /// <summary>
        /// Stays null until one of the SetStatus overloads runs.
        /// </summary>
        public FriendStatus? Status { get; private set; }

        /// <summary>
        /// Starts with an empty delegate, so FireOnMessageAdded can invoke it without a null check.
        /// </summary>
        public event Action OnMessageAdded = delegate { };

        /// <summary>
        /// The events of the channel's event invitations. Returns an empty array when there is no
        /// channel.
        /// </summary>
        public Guid[] GetEventIdsForInvites()
        {
            var messages = GetMessages();
            // For example, the messages [text, invite(E1), invite(E2)] yield [E1, E2]. Duplicate
            // event ids are kept.
            var inviteMessages = messages.Where(m => m is EventInvitePushMessageAdapter)
                .Select(m => (EventInvitePushMessageAdapter)m)
                .ToArray();

            return inviteMessages.Select(m => m.EventId).ToArray();
        }

        public Guid Id
        {
            get { return _friendCommon.FriendPlayerId; }
        }

        public string Name
        {
            get { return _friendCommon.FriendName; }
        }

        public bool IsOnline
        {
            get { return ChatChannel != null && ChatChannel.FriendIsOnline; }
        }

        public ChatMessageBase LastMessage()
        {
            // Returns null when there is no channel, or when its message array is null or empty.
            return CheckIfHasMessages() ? ChatChannel.ChatMessages.Last() : null;
        }

        public DateTime LastMessageTimestamp()
        {
            return CheckIfHasMessages() ? ChatChannel.ChatMessages.Last().Timestamp : DateTime.MinValue;
        }

        private bool CheckIfHasMessages()
        {
            return ChatChannel != null && ChatChannel.ChatMessages != null && ChatChannel.ChatMessages.Length > 0;
        }

        public Friend(FriendCommon friendCommon)
        {
            _friendCommon = friendCommon;
        }

        public void SetStatus()
        {
            // Uses the status carried in the FriendCommon this friend was built from.
            SetStatus((int)_friendCommon.Status);
        }

        public void SetStatus(FriendStatus status)
        {
            SetStatus((int)status);
        }

        public void SetStatus(int status)
        {
            var newStatus = (FriendStatus)status;
            // Only a move from IncomingInvite to another status drops the channel. Setting the
            // first status, or setting IncomingInvite again, keeps it.
            if (Status == FriendStatus.IncomingInvite && Status != null && newStatus != FriendStatus.IncomingInvite)
            {
                Unsubscribe();
            }

            Status = newStatus;
        }

        public void Unsubscribe()
        {
            if (ChatChannel != null)
            {
                ChatChannel.Remove();
                // Clearing the reference makes IsOnline false and makes the message getters return
                // their empty values.
                ChatChannel = null;
            }
        }

        public ChatMessageBase[] GetMessages()
        {
            if (ChatChannel != null)
            {
                return ChatChannel.ChatMessages;
            }

            return new ChatMessageBase[0];
        }

        public void InitializeFriendChatChannel(FriendChatChannel chatChannel)
        {
            ChatChannel = chatChannel;
            // Removing the handler before adding it means a repeated call with the same channel
            // does not fire OnMessageAdded twice.
            ChatChannel.OnMessagesUpdated -= FireOnMessageAdded;
            ChatChannel.OnMessagesUpdated += FireOnMessageAdded;
        }

        private void FireOnMessageAdded()
        {
            OnMessageAdded();
        }
    }
}
