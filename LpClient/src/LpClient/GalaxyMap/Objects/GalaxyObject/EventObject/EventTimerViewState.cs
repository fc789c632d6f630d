/*
 * Countdown for the currently selected galaxy object. Each time it is enabled, it starts a timer
 * if the selection is an event and blanks the label otherwise; disabling it stops the updates.
 * When time runs out, it stops ticking and shows a one-button popup whose accept button returns
 * the player to the galaxy map.
 */
using System;
using Common.Enum;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.EventObject
{
    public class EventTimerViewState : EventTimer
    {
        public UILabel Timer;

        private void OnEnable()
        {
            var currSelectedCommon = ClientCache.CurrentSelectedNewGalaxyObjectCommon;
            // The event's id is read from the selection's TargetId.
            if (currSelectedCommon.Type == (int)CommonData.TypeEnums.GalaxyObjectType.Event)
            {
                Guid eventId = currSelectedCommon.TargetId;
                SetUpTimer(eventId);
            }
            else
            {
                ResetTimer();
            }
        }

        private void OnDisable()
        {
            // Stops UpdateTime while hidden; re-enabling calls SetUpTimer again.
            CancelInvoke();
        }

        private void ResetTimer()
        {
            SetTimer(string.Empty);
        }

        protected override void SetTimer(string time)
        {
            Timer.text = time;
        }

        protected override void ConcludeEvent()
        {
            // Cancelling before the popup stops later ticks, so the popup is spawned once.
            CancelInvoke();

            GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.EventEnded);
            // The overlay cannot close the popup, which leaves the accept button as the way out.
            popup.IsClosingOverlayEnabled = false;
            popup.AcceptButton.onClick.Add(new EventDelegate(delegate ()
            {
                // Returns player back to galaxy map when event ends
                GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, false);
            }));
        }
    }
}
