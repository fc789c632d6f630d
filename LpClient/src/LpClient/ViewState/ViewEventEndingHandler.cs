/*
 * Watches the client event cache for finished events and reacts only to the one whose id it was
 * built with. A win first calls ForceKillMain on the building manager. Both a win and a loss show
 * a one-button popup, stop the event health refresher, and set the popup's accept button to switch
 * the game to the galaxy map. The constructor subscribes at once, and Unsubscribe both clears the
 * on flag and detaches the handler, so nothing runs after it.
 */
using System;
using LpClient.Event;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.Localization;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.Utility.Generic;
using LpClient.UIRevamped;
using LpClient.BuildingSystem.Building;
using Common.Enum;
using LpClient.GameState;

namespace LpClient.ViewState {
    public class ViewEventEndingHandler
    {
        private readonly Guid _instanceId;
        private readonly Guid _eventId;
        private readonly EventHealthRefresher _eventHealthRefresher;
        private readonly EventInstancePrivatePushChannel _pushChannel;
        /// <summary>
        /// True from construction until Unsubscribe; both outcome handlers return at once when it
        /// is false.
        /// </summary>
        private bool _isOn;

        public ViewEventEndingHandler(Guid eventId, Guid instanceId, EventHealthRefresher eventHealthRefresher)
        {
            _instanceId = instanceId;
            _eventId = eventId;
            _eventHealthRefresher = eventHealthRefresher;
            _pushChannel = PushChannelContainer.Instance.GetEventInstancePrivateChannel(instanceId);
            // The cache's event keeps a reference to this handler, so it stays subscribed until
            // Unsubscribe is called.
            ClientCache.EventCache.OnEventDone += Handle;
            _isOn = true;
        }

        private void Handle(Guid targetId, bool eventWon)
        {
            // The cache reports every finished event, so ids other than this handler's event id
            // are ignored.
            if (_eventId == targetId)
            {
                if (eventWon)
                {
                    HandleEventWon();
                }
                else
                {
                    HandleEventLost();
                }
            }
        }

        public void Unsubscribe()
        {
            _isOn = false;
            ClientCache.EventCache.OnEventDone -= Handle;
        }

        private void HandleEventWon()
        {
            if (!_isOn)
                return;
            // Only the won path calls this, and it does so before the popup is spawned.
            BuildingManager.instance.ForceKillMain();
            GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(
				PopupType.EventWon
			);

            // The refresher is stopped as soon as the popup appears, not when the player accepts
            // it.
            _eventHealthRefresher.StopRefresh();

            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap,true);
            }));

            // Overlay closing is turned off only after the accept listener is attached, so that
            // listener's switch to the galaxy map is the way to leave.
            popup.IsClosingOverlayEnabled = false;
        }

        private void HandleEventLost()
        {
            if (!_isOn)
                return;
            GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(
				PopupType.EventEnded
			);

            // Matches the won path, except that ForceKillMain is not called and the popup type
            // differs.
            _eventHealthRefresher.StopRefresh();

            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap,true);
            }));

            popup.IsClosingOverlayEnabled = false;
        }
    }
}
