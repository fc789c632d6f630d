using System;
using Common.Logic;
using LpClient.ChatSystem.ChatChannels;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.ChatSystem
{
    /// <summary>
    /// Counts alliance chat messages newer than the time the alliance tab was last seen and pushes
    /// the count to the chat toggle button. The seen time is kept per alliance in persistent data.
    /// </summary>
    public class AllianceChatNotificationController
    {
        public static string LAST_ALLIANCE_MESSAGE_SEEN_TIME_KEY = "LastAllianceMessageSeenTime";

        private readonly AllianceChatChannel _allianceChannel;
        private readonly ChatToggleButtonNotification _notificationButton;
        private DateTime? _lastSeenTime;

        public AllianceChatNotificationController(AllianceChatChannel allianceChannel, ChatToggleButtonNotification notificationButton)
        {
            _allianceChannel = allianceChannel;
            _notificationButton = notificationButton;

            _allianceChannel.OnNewMessageAdded += CheckMessages;
            _allianceChannel.OnMessagesUpdated += CheckMessages;
            _allianceChannel.OnChannelInitialized += CheckMessages;
            _notificationButton.OnAllianceMessagesSeen += SetSeenAllMessages;
            CheckMessages();
        }

        /// <summary>
        /// Detaches from the channel and the button and clears the alliance badge.
        /// </summary>
        public void Reset()
        {
            _allianceChannel.OnNewMessageAdded -= CheckMessages;
            _allianceChannel.OnMessagesUpdated -= CheckMessages;
            _allianceChannel.OnChannelInitialized -= CheckMessages;
            _notificationButton.OnAllianceMessagesSeen -= SetSeenAllMessages;
            _notificationButton.UpdateAllianceNotificationCounts(0);
        }

        /// <summary>
        /// Forgets the seen time, so every message counts as unread again.
        /// </summary>
        public void ResetSeenTime()
        {
            SetLastSeenTime(DateTime.MinValue);
            CheckMessages();
        }

        private void SetSeenAllMessages()
        {
            SetLastSeenTime(ServerTime.UtcNow);
            CheckMessages();
        }

        /// <summary>
        /// Messages of the own player never count as unread.
        /// </summary>
        private void CheckMessages()
        {
            int count = 0;
            var lastSeenTime = GetLastSeenTime();
            var messages = _allianceChannel.ChatMessages;
            if (messages != null)
            {
                foreach (var message in messages)
                {
                    if (message.Timestamp > lastSeenTime && !IsOwnMessage(message))
                    {
                        count++;
                    }
                }
            }
            _notificationButton.UpdateAllianceNotificationCounts(count);
        }

        private static bool IsOwnMessage(ChatMessageBase message)
        {
            var ownPlayer = ClientCache.OwnPlayer;
            return ownPlayer != null && message.PlayerId == ownPlayer.Id;
        }

        private string SeenTimeKey
        {
            get { return LAST_ALLIANCE_MESSAGE_SEEN_TIME_KEY + _allianceChannel.TargetId; }
        }

        private DateTime GetLastSeenTime()
        {
            if (!_lastSeenTime.HasValue)
            {
                var time = PersistentData.LoadData<string>(SeenTimeKey);
                _lastSeenTime = string.IsNullOrEmpty(time) ? DateTime.MinValue : DateTimeToStringConverter.GetDateTime(time);
            }
            return _lastSeenTime.Value;
        }

        private void SetLastSeenTime(DateTime time)
        {
            _lastSeenTime = time;
            PersistentDataExtended.SaveData(SeenTimeKey, time);
        }
    }
}
