/*
 * Chat channel between a player and one friend, opened as a presence channel so it can also report
 * whether the friend is online. Member-list updates are reduced to a single bool event. Play-event
 * invites arriving on the channel are wrapped and passed on as chat messages. HandleFriendRemoved
 * removes the channel.
 */
using System;
using Common.Logic;
using CommonData;
using CommonData.TypeEnums;
using LpClient.PusherChannelWrapper.PushMessageModels;

namespace LpClient.PusherChannelWrapper.PushChannel
{
    public class FriendPushChannel : ChatPushChannel
    {
        public FriendPushChannel(PusherWrapper pusher, Guid playerId, Guid friendId, string auth = "")
            : base(pusher, PusherChannelResolver.GetPlayerChatChannelName(playerId, friendId), auth)
        {
            // The base class subscribed the channel, and this cast assumes the player chat channel
            // name yields a PresenceChannelAdapter. Otherwise InvalidCastException is thrown.
            _presenceChannel = (PresenceChannelAdapter)Channel;

            _presenceChannel.OnActivePlayersUpdated += activePlayers =>
                                                           {
                                                               // More than one member is read as the friend being
                                                               // present. For example, a list of length 1 gives
                                                               // false and a list of length 2 gives true.
                                                               bool isOnline = activePlayers.Length > 1;
                                                               OnOnlineStatusChanged(isOnline);
                                                           };

            // Handle play event invites.
            var playEventMessageEventName = PusherChannelResolver.GetEventName(NetworkEventType.PlayEvent);
            // Invite payloads are wrapped in a PlayerEventInvitePushMessageAdapter and delivered
            // through the same path as ordinary chat messages.
            _presenceChannel.SubscribeToEvent(playEventMessageEventName,
                                              json =>
                                                  {
                                                      var pushMessageAdapter = new PlayerEventInvitePushMessageAdapter(json);
                                                      FireChatMessageEvent(pushMessageAdapter);
                                                  });
        }

        #region Fields and properties

        private readonly PresenceChannelAdapter _presenceChannel;

        public bool IsFriendOnline
        {
            // Uses the same more-than-one rule as the update handler, but reads the current member
            // list on demand.
            get { return _presenceChannel.GetActivePlayers().Length > 1; }
        }

        #endregion

        #region Delegates and events

        public event PresenceDelegate OnOnlineStatusChanged = a => { };

        #endregion

        #region Delegate definitions

        public delegate void PresenceDelegate(bool isOnline);

        #endregion

        public void HandleFriendRemoved()
        {
            _presenceChannel.RemoveChannel();
        }
    }
}
