/*
 * Drives the friend invite panel for the event currently targeted in `ClientCache.AttackCache`. On
 * enable it copies invitations that friends report from others into the per-event invite caches,
 * then builds the inviter, so those friends already show as invited. Searches and invites redraw
 * the list through `FriendInviteEntries`. An invite updates local state first, then logs metrics
 * and sends the request to the server. The number of invites sent while the panel was open is
 * logged on disable.
 */
using System;
using Combat.Network.Requests.Events;
using Common.Localization;
using CommonData.TypeEnums.Events;
using LpClient.ChatSystem.FriendList;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper;
using UnityEngine;
using Common.Logic;

namespace LpClient.Event.EventFriendInvitation
{
    public class EventFriendInviteController : MonoBehaviour
    {
        public ListEntries FriendInviteEntries;
        public UILabel Header;
        public UILabel InputLabel;
        public UIButton SearchButton;

        private EvenFriendInviter _eventFriendInviter;
        private Guid _eventId;
        private string _startingWith;
        private EventType _eventType;
        private int _invitesSent;
        private EventSubType _eventSubType;

        private void OnEnable()
        {
            IFriendList friendList = FriendList.Instance;

            _eventId = ClientCache.AttackCache.TargetId;
            _eventSubType =(EventSubType) ClientCache.AttackCache.GalaxyObjectSubType;
            _eventType = EventLogic.ConvertToEventType(_eventSubType);
            // Must run before the inviter is built, because the inviter reads each friend's
            // invited flag once when it is constructed.
            FillEventInviteCacheWithInvitationsFromOthers(friendList);

            EventInviteCache inviteCache = GetOrCreateEventCache(_eventId);
            _eventFriendInviter = new EvenFriendInviter(friendList, inviteCache);
            // Reset on every enable so the count logged in `OnDisable` covers a single opening of
            // the panel.
            _invitesSent = 0;
            GetFriends(string.Empty);
            Header.text = LocalizationManager.Instance.UITexts.FriendInviteHeader;
            InputLabel.text = LocalizationManager.Instance.UITexts.FriendInviteInputText;
            SearchButton.SetText(LocalizationManager.Instance.UITexts.FriendInviteSearch);
        }

        private void OnDisable()
        {
            MetricsWrapper.LogMetrics("event:invitation:countSentAtOnce", _invitesSent);
        }

        /// <summary>
        /// Events a friend has invites for are recorded under that event's invite cache, which can
        /// be any event, not just the current one.
        /// </summary>
        private void FillEventInviteCacheWithInvitationsFromOthers(IFriendList friendList)
        {
            foreach (Friend friend in friendList.CurrentFriends)
            {
                Guid[] eventIds = friend.GetEventIdsForInvites();

                foreach (Guid eventId in eventIds)
                {
                    EventInviteCache inviteCache = GetOrCreateEventCache(eventId);
                    inviteCache.Add(friend.Id);
                }
            }
        }

        /// <summary>
        /// Returns the invite cache owned by the event's data cache in `ClientCache.EventCache`.
        /// </summary>
        private EventInviteCache GetOrCreateEventCache(Guid eventId)
        {
            var dataCache = ClientCache.EventCache.GetEventDataCache(eventId);

            return dataCache.EventInviteCache;
        }

        public void GetFriends(string startingWith)
        {
            startingWith = startingWith.Trim();
            // Stored trimmed so the list redrawn after an invite keeps the same filter.
            _startingWith = startingWith;
            EventInvitation[] currentFriends = _eventFriendInviter.GetFriends(startingWith);
            FriendInviteEntries.DisplayCollection(currentFriends);
        }

        public void Invite(Guid friendId)
        {
            _eventFriendInviter.InviteFriend(friendId);
            EventInvitation[] currentFriends = _eventFriendInviter.GetFriends(_startingWith);
            FriendInviteEntries.DisplayCollection(currentFriends);

            MetricsWrapper.LogMetrics("event:invitation:perEventSubType:" + _eventSubType);

            _invitesSent++;
            // The request carries the Pusher socket id. Its reply callback does nothing, so the
            // local invited state is not rolled back.
            MessageHandler.Instance.SendOperation(new InviteToEventRequest(_eventId, friendId,
                                                                           PusherWrapper.Instance.SocketId, s => { }));
        }
    }
}
