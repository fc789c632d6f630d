/*
 * Unity component that draws the friend list. After Initialize it redraws on every
 * OnFriendsUpdated, splitting a snapshot into accepted friends and outgoing invites for
 * EntriesDisplay and showing the number of incoming invites on a badge. OnDestroy unsubscribes
 * through _friendList, so Initialize has to run before the object is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using CommonData.TypeEnums;
using LpClient.ChatSystem.UiEntries;
using LpClient.GUI;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.ChatSystem.FriendList
{
    public class FriendListDisplayer : MonoBehaviour
    {
        public UIScrollView ScrollView;
        public FriendListEntries EntriesDisplay;
	    public UIButton FriendManageButton;
        public UILabel NotificationCount;

        private IFriendList _friendList;

        public void Initialize(IFriendList friendList)
        {
            _friendList = friendList;
            _friendList.OnFriendsUpdated += UpdateFriendList;
            UpdateFriendList();
            FriendManageButton.SetText(LocalizationManager.Instance.UITexts.ChatFriendButtonText);
        }

        private void OnDestroy()
        {
            _friendList.OnFriendsUpdated -= UpdateFriendList;
        }

        private void UpdateFriendList()
        {
            // Without a display target, it returns early and also leaves the badge untouched.
            if (EntriesDisplay == null)
            {
                return;
            }

            var friends = _friendList.CurrentFriends.ToList();

            var friendRequestCount = SolveRequestCount(friends);
            var currentFriends = SolveCurrentFriends(friends);
            var waitingForConfirmation = SolveWaitingForConfirmation(friends);

            EntriesDisplay.DisplayFriends(currentFriends, waitingForConfirmation);

            ScrollView.ResetPosition();

            // The badge label is optional; it is shown only when at least one incoming invite
            // exists.
            if (NotificationCount == null)
            {
                return;
            }

            if (friendRequestCount > 0)
            {
                // The format "0" prints the count as a whole number, so 3 becomes "3".
                NotificationCount.text = friendRequestCount.ToString("0");
                NotificationCount.SetState(true);
            }
            else
            {
                NotificationCount.SetState(false);
            }
        }

        /// <summary>
        /// Counts friends whose status is IncomingInvite; friends with no status are skipped.
        /// </summary>
        private int SolveRequestCount(List<Friend>friends)
        {
            var count = 0;
            foreach (var friend in friends)
            {
                var status = friend.Status;
                if (status.HasValue)
                {
                    switch (status.Value)
                    {
                        case FriendStatus.IncomingInvite:
                            count++;
                            continue;
                    }
                }
            }
            return count;
        }

        private List<Friend> SolveCurrentFriends(List<Friend> friends)
        {
            var currentFriends = friends.Where(f =>
            {
                var status = f.Status;
                return status == FriendStatus.Friends && status != null;
            }).ToList();

            // Online friends come before offline ones; within the same online state, the most
            // recent LastMessageTimestamp comes first because y is compared to x. Example: offline
            // friends with timestamps 5 and 9 sort as 9, then 5.
            currentFriends.Sort((x, y) =>
            {
                if (x.IsOnline && !y.IsOnline) return -1;
                if (!x.IsOnline && y.IsOnline) return 1;
                return y.LastMessageTimestamp().CompareTo(x.LastMessageTimestamp());
            });
            return currentFriends;
        }

        private List<Friend> SolveWaitingForConfirmation(List<Friend> friends)
        {
            // Outgoing invites keep the order of the snapshot; they are not sorted.
            var waitingForConfirmation = friends.Where(f =>
            {
                var status = f.Status;
                return status == FriendStatus.OutgoingInvite && status != null;
            }).ToList();
            return waitingForConfirmation;
        }
    }
}
