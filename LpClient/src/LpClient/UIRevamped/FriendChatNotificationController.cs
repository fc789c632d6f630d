/*
 * Counts unread friend chat messages and unseen incoming friend requests, then pushes both totals
 * to a ChatToggleButtonNotification. The constructor wires friend-list and button events so that
 * each change ends in CheckFriends. CheckFriends walks the current friends through
 * GetNewMessageCount and GetNewRequestCount. Per-friend state lives in two dictionaries that are
 * filled lazily from PersistentData on first lookup. SetLastSeenTime and SetFriendRequestSeen each
 * call Save, which writes every entry back under a key prefix plus the friend's Guid.
 */
using System;
using System.Collections.Generic;
using Common.Logic;
using Common.Utils;
using CommonData.TypeEnums;
using LpClient.ChatSystem.FriendList;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class FriendChatNotificationController
    {
        /// <summary>
        /// Both prefixes get the friend's Guid appended; the request prefix stores a bool flag, not
        /// a time.
        /// </summary>
        public static string LAST_MESSAGE_SEEN_TIME_KEY = "LastMessageSeenTime";
        public static string LAST_REQUEST_SEEN_TIME_KEY = "LastRequestSeenTime";

        /// <summary>
        /// For each friend, the time messages were last marked read; messages after this time count
        /// as new.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> _lastFriendMsgSeenTimes = new Dictionary<Guid, DateTime>();
        private readonly Dictionary<Guid, bool> _hasSeenRequest = new Dictionary<Guid, bool>();
        private readonly IFriendList _friendList;
        private readonly ChatToggleButtonNotification _notificationButton;

        public FriendChatNotificationController(IFriendList friendList, ChatToggleButtonNotification notificationButton)
        {
            _friendList = friendList;
            _notificationButton = notificationButton;
            // Resetting the flag to false makes a later incoming request from the same id count as
            // unseen.
            _friendList.FriendRemoved += id =>
                                             {
                                                 SetFriendRequestSeen(id, false);
                                             };
            _friendList.FriendsFetched += friendsCount =>
                                              {
                                                  CheckFriends();
                                              };
            _friendList.OnFriendsUpdated += CheckFriends;
            _notificationButton.OnFriendMessagesSeen += SetSeenAllFriendMessage;
            _notificationButton.OnFriendRequestsSeen += SetSeenAllFriendRequests;
            CheckFriends();
        }

        private void SetFriendRequestSeen(Guid id, bool seen)
        {
            //dictionary stuff
            if (_hasSeenRequest.ContainsKey(id))
            {
                _hasSeenRequest[id] = seen;
            }
            else
            {
                _hasSeenRequest.Add(id, seen);
            }
            //dictionary stuff end.
            Save();
        }

        private void SetSeenAllFriendMessage()
        {
            var now = ServerTime.UtcNow;
            // The keys are copied because SetLastSeenTime writes into this dictionary, which must
            // not change while its Keys are enumerated. Only friends already cached get the new
            // time; GetLastSeenTime adds an entry for each accepted friend whenever CheckFriends
            // runs.
            List<Guid> keyListClone = new List<Guid>(_lastFriendMsgSeenTimes.Keys);
            foreach (var id in keyListClone )
            {
                SetLastSeenTime(id, now);
            }
            CheckFriends();
        }

        private void SetSeenAllFriendRequests()
        {
            // Every current friend is marked, whatever their status; only IncomingInvite friends
            // affect the count.
            foreach (var friend in _friendList.CurrentFriends)
            {
                SetFriendRequestSeen(friend.Id, true);
            }
            CheckFriends();
        }

        /// <summary>
        /// Requests are counted for every friend, messages only for Accepted ones; with no list or
        /// no friends, both totals are 0 and are still sent.
        /// </summary>
        private void CheckFriends()
        {
            int newMessages = 0, newRequests = 0;
            if (_friendList != null && _friendList.CurrentFriends != null)
            {
                foreach (var m in _friendList.CurrentFriends)
                {
                    newRequests += GetNewRequestCount(m);
                    if (m.Status == FriendStatus.Accepted)
                    {
                        newMessages += GetNewMessageCount(m);
                    }
                }
            }
            if (_notificationButton != null)
            {
                _notificationButton.UpdateFriendCounts(newMessages, newRequests);
            }
        }

        private int GetNewMessageCount(Friend friend)
        {
            var count = 0;
            var lastSeenTime = GetLastSeenTime(friend);
            foreach (var message in friend.GetMessages())
            {
                // Only messages strictly after the last seen time, and not named after the own
                // player, count; with DateTime.MinValue every such message counts.
                if (message.Timestamp > lastSeenTime && !message.Name.Equals(ClientCache.OwnPlayer.Name))
                {
                    count++;
                }
            }
            return count;
        }

        private int GetNewRequestCount(Friend friend)
        {
            if (friend.Status == FriendStatus.IncomingInvite && !GetRequestSeen(friend.Id))
            {
                return 1;
            }
            return 0;
        }

        private bool GetRequestSeen(Guid id)
        {
            if (_hasSeenRequest.ContainsKey(id))
            {
                return _hasSeenRequest[id];
            }
            // A loaded value is not cached, so each call reloads it until SetFriendRequestSeen
            // stores one.
            var seen = PersistentData.LoadData<bool>(LAST_REQUEST_SEEN_TIME_KEY + id);
            return seen;
        }

        private void SetLastSeenTime(Guid id, DateTime timeStamp)
        {
            if (_lastFriendMsgSeenTimes.ContainsKey(id))
            {
                _lastFriendMsgSeenTimes[id] = timeStamp;
            }
            else
            {
                _lastFriendMsgSeenTimes.Add(id, timeStamp);
            }
            Save();
        }

        private DateTime GetLastSeenTime(Friend friend)
        {
            return GetLastSeenTime(friend.Id);
        }

        private DateTime GetLastSeenTime(Guid id)
        {
            if (_lastFriendMsgSeenTimes.ContainsKey(id))
            {
                return _lastFriendMsgSeenTimes[id];
            }
            // Whatever is found, or DateTime.MinValue when nothing is stored, is cached through
            // SetLastSeenTime, which also saves, so a friend's first lookup writes persistent
            // data.
            var time = PersistentData.LoadData<string>(LAST_MESSAGE_SEEN_TIME_KEY + id);
            if (!string.IsNullOrEmpty(time))
            {
                var dateTime = DateTimeToStringConverter.GetDateTime(time);
                SetLastSeenTime(id, dateTime);
                return dateTime;
            }
            
            SetLastSeenTime(id, DateTime.MinValue);
            return DateTime.MinValue;
        }

        /// <summary>
        /// Rewrites every cached entry, not just the changed one: times go through
        /// PersistentDataExtended as DateTime values, request flags through PersistentData.
        /// </summary>
        private void Save()
        {
            foreach(KeyValuePair<Guid, DateTime> entry in _lastFriendMsgSeenTimes)
            {
                PersistentDataExtended.SaveData(LAST_MESSAGE_SEEN_TIME_KEY + entry.Key, entry.Value);
            }
            foreach (KeyValuePair<Guid, bool> entry in _hasSeenRequest)
            {
                PersistentData.SaveData(LAST_REQUEST_SEEN_TIME_KEY + entry.Key, entry.Value);
            }
        }
    }
}
