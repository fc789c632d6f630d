/*
 * Personal channel for one player, deriving from PushChannel directly rather than a chat channel.
 * The constructor subscribes under the player's personal channel name. It registers handlers for
 * two server event types: friends-list updates and alliance invitations. Each handler wraps the
 * JSON payload in a message adapter and raises a matching C# event.
 */
using System;
using Common.Logic;
using CommonData;
using CommonData.TypeEnums;
using LpClient.Localization;
using LpClient.PusherChannelWrapper.PushMessageModels;

namespace LpClient.PusherChannelWrapper.PushChannel
{
    public class PlayerPushChannel : PushChannel
    {
        public PlayerPushChannel(PusherWrapper pusher, Guid playerId)
            : base(pusher, GetChannelName(playerId))
        {
            // Handle friends updates.
            var friendsUpdatedEventType = PusherChannelResolver.GetEventName(NetworkEventType.FriendsUpdate);
            // Friend updates are forwarded as the whole adapter, leaving listeners to read what
            // they need from it.
            Channel.SubscribeToEvent(friendsUpdatedEventType,
                json =>
                    {
                        var pushMessageAdapter = new FriendPushMessageAdapter(json);
                        OnFriendsUpdated(pushMessageAdapter);
                    });

            var invitationEventType = PusherChannelResolver.GetEventName(NetworkEventType.AllianceInvitation);
            // Unlike friend updates, only the PlayerAllianceInvite extracted by the adapter is
            // forwarded.
            Channel.SubscribeToEvent(invitationEventType,
                                     json =>
                                         {
                                             var pushMessageAdapter = new AllianceInvitationPushMessageAdapter(json);
                                             AllianceInvitationReceived(pushMessageAdapter.PlayerAllianceInvite);
                                         });
        }

        /// <summary>
        /// Static because it is called in the base constructor argument, where instance members are
        /// not yet usable.
        /// </summary>
        private static string GetChannelName(Guid playerId)
        {
            return PusherChannelResolver.GetPlayerPersonalChannelName(playerId);
        }

        #region Event handling

        /// <summary>
        /// No-op defaults let the handlers raise these events without a null check.
        /// </summary>
        public event Action<FriendPushMessageAdapter> OnFriendsUpdated = a => { };
        public event Action<PlayerAllianceInvite> AllianceInvitationReceived = a => { };


        #endregion
    }
}
