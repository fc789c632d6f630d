/*
 * Tracks unread friend messages, alliance messages and friend requests, and shows them as count
 * badges. Awake creates a FriendChatNotificationController for the friend list and registers this
 * object with the chat channel manager. Counts come in through UpdateFriendCounts and
 * UpdateAllianceNotificationCounts; both end by refreshing the total badge. Each frame, Update
 * raises a "seen" event for any category whose panel is visible while the chat is open and whose
 * stored count is above zero. Stored counts only change when new counts are pushed in, so such an
 * event fires again every frame until a count of zero arrives.
 */
using LpClient.ChatSystem;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class ChatToggleButtonNotification : MonoBehaviour
    {
        [Header("seeing containers")] public Transform FriendTab;
        public Transform AllianceTab;
        public Transform FriendRequestContainer;

        [Header("controlled views")] public UILabel TotalCountLabel;
		public Transform TotalCountContainer;		
		public UILabel AllianceCountLabel;
		public Transform AllianceCountContainer;		
		public UILabel FriendSummedCount;
		public Transform FriendSummedContainer;        
        public UILabel RequestCountLabel;
		public Transform RequestCountContainer;		

        private int _friendMessageCount;
        private int _allianceMessageCount;
        private int _requestCount;
        private ChatToggleButton _chatToggleButton;

        public delegate void NotificationSeenEventHandler();
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised before anyone subscribes
        /// without a null check.
        /// </summary>
        public event NotificationSeenEventHandler OnFriendRequestsSeen = () => {};
        public event NotificationSeenEventHandler OnFriendMessagesSeen = () => {};
        public event NotificationSeenEventHandler OnAllianceMessagesSeen = () => {};

        void Awake()
        {
            FriendChatNotificationController friendChatController = new FriendChatNotificationController(LpClient.ChatSystem.FriendList.FriendList.Instance, this );
            LpClient.ChatSystem.ChatChannelManager.Instance.SetNotificationManager(this);
            // The ChatToggleButton must sit on the same GameObject, because every per-frame check
            // reads its IsChatShowing.
            _chatToggleButton = GetComponent<ChatToggleButton>();
        }

        void Update()
        {
            CheckCurrentFriendTab();
            CheckCurrentAllianceTab();
            CheckFriendRequestSeen();
        }

        /// <summary>
        /// activeInHierarchy is false if the tab or any parent is inactive, so a hidden chat panel
        /// also blocks the event.
        /// </summary>
        private void CheckCurrentFriendTab()
        {
            if (_chatToggleButton.IsChatShowing && FriendTab.gameObject.activeInHierarchy && _friendMessageCount > 0)
            {
                OnFriendMessagesSeen();
            }
        }

        private void CheckCurrentAllianceTab()
        {
            if (_chatToggleButton.IsChatShowing && AllianceTab.gameObject.activeInHierarchy && _allianceMessageCount > 0)
            {
                OnAllianceMessagesSeen();
            }
        }

        private void CheckFriendRequestSeen()
        {
            if (_chatToggleButton.IsChatShowing && FriendRequestContainer.gameObject.activeInHierarchy && _requestCount > 0)
            {
                OnFriendRequestsSeen();
            }
        }

        public void UpdateFriendCounts(int messageCount, int requestCount)
        {
            _friendMessageCount = messageCount;
            _requestCount = requestCount;
            // The friend badge shows messages and requests together, for example 3 messages and 2
            // requests give 5.
            int summed = messageCount+requestCount;
            FriendSummedCount.text = FormatNumber(summed);
            FriendSummedContainer.SetState(summed > 0);

            RequestCountLabel.text = FormatNumber(requestCount);
            RequestCountContainer.SetState(requestCount > 0);
            UpdateTotalNotificationCount();
        }

        public void UpdateAllianceNotificationCounts(int messageCount)
        {
			_allianceMessageCount = messageCount;
            AllianceCountLabel.text = FormatNumber(_allianceMessageCount);
            AllianceCountContainer.SetState(_allianceMessageCount > 0);
            UpdateTotalNotificationCount();
        }

        private void UpdateTotalNotificationCount()
        {
            int count = 0;
            // This counts categories with something pending, not messages. With 3 friend messages,
            // 2 requests and 5 alliance messages the total label reads 2.
            count += _friendMessageCount + _requestCount > 0 ? 1 : 0;
            count += _allianceMessageCount > 0 ? 1 : 0;
            TotalCountLabel.text = FormatNumber(count);
            TotalCountContainer.SetState(count > 0);  
        }

        private string FormatNumber(int number)
        {
            // Numbers above 99 show as "+". The "#" format turns 0 into an empty string, so 0
            // gives "", 42 gives "42" and 150 gives "+".
            return number > 99 ? "+" : number.ToString("#");
        }
    }
}
