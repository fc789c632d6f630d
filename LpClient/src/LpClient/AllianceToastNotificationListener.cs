/*
 * Turns alliance push-channel events into notification toasts through a shared instance. Hook
 * attaches to the channel for a given alliance and first detaches the handlers from any previous
 * channel, so only one alliance raises toasts. An empty Guid is ignored and leaves the current
 * subscription in place. The DisplayToast overloads, one per message adapter type, forward the
 * message text to Toaster.
 */
using System;
using LpClient.GameEvents;
using LpClient.GUI.Toast;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;
using LpClient.Utility.Generic;

namespace LpClient
{
    public class AllianceToastNotificationListener
    {
        /// <summary>
        /// Created eagerly when the type initializes. The constructor is still public, so separate
        /// instances with their own subscriptions are possible.
        /// </summary>
        private static readonly AllianceToastNotificationListener _instance = new AllianceToastNotificationListener();
        private AlliancePushChannel _alliancePushChannel;

        public AllianceToastNotificationListener()
        {
        }

        public static AllianceToastNotificationListener Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Hook(Guid allianceId)
        {
            if (allianceId != Guid.Empty)
            {
                if (_alliancePushChannel != null)
                {
                    // Detaching before the field is overwritten matters: once the old channel
                    // reference is lost, its handlers could no longer be removed and would keep
                    // producing toasts.
                    Subscribe(false);
                }

                _alliancePushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(allianceId, string.Empty);

                Subscribe(true);
            }
        }

        /// <summary>
        /// The += and -= lists must stay identical, or a handler would stay on an old channel after
        /// rehooking. The compiler picks the DisplayToast overload for each event from that event's
        /// delegate parameter type.
        /// </summary>
        private void Subscribe(bool doSubcribe)
        {
            if (doSubcribe)
            {
                _alliancePushChannel.OnStationUnderAttack += DisplayToast;
                _alliancePushChannel.OnRelicUnderAttack += DisplayToast;
                _alliancePushChannel.OnEventInvited += DisplayToast;
                _alliancePushChannel.OnRaidStarted += DisplayToast;
                _alliancePushChannel.OnDefenderStationRaidLost += DisplayToast;
                _alliancePushChannel.OnRelicAcquired += DisplayToast;
            }
            else
            {
                _alliancePushChannel.OnStationUnderAttack -= DisplayToast;
                _alliancePushChannel.OnRelicUnderAttack -= DisplayToast;
                _alliancePushChannel.OnEventInvited -= DisplayToast;
                _alliancePushChannel.OnRaidStarted -= DisplayToast;
                _alliancePushChannel.OnDefenderStationRaidLost -= DisplayToast;
                _alliancePushChannel.OnRelicAcquired -= DisplayToast;
            }
        }

        private void DisplayToast(AllianceStationPushMessageAdapter pushMessage)
        {
            Toaster.Instance.CreateNotificationToast(pushMessage.Message);
        }

        private void DisplayToast(AllianceRelicPushMessageAdapter pushMessage)
        {
            Toaster.Instance.CreateNotificationToast(pushMessage.Message);
        }

        /// <summary>
        /// Skips messages whose PlayerId equals ClientCache.OwnPlayer.Id, so the local player gets
        /// no toast for their own action.
        /// </summary>
        private void DisplayToast(PlayerActionPushMessageAdapter pushMessage)
        {
            if (pushMessage.PlayerId != ClientCache.OwnPlayer.Id)
            {
                Toaster.Instance.CreateNotificationToast(pushMessage.Message);
            }
        }

        private void DisplayToast(EventInvitePushMessageAdapter pushMessage)
        {
            Toaster.Instance.CreateNotificationToast(pushMessage.Message);
        }
    }
}
