/*
 * Map countdown that writes the remaining time into a UI Text. When the event ends, it hides
 * itself and, only while in the galaxy map state, forces the event's stored area to refresh. Reset
 * clears the id and end time and stops the repeating update.
 */
using System;
using LpClient.Event;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using UnityEngine;
using CommonData.TypeEnums;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.EventObject
{
    public class EventTimerMapState : EventTimer
    {
        public UnityEngine.UI.Text Timer;

        override protected void SetTimer(string time)
        {
            Timer.text = time;
        }

        override protected void ConcludeEvent()
        {
            gameObject.SetActive(false);

            //Do not update the map when exiting game
            if (GameStateManager.Instance.CurrentState() != GameState.GameState.GalaxyMap)
                return;

            // The area is found from the event's stored coordinate, so this depends on the event
            // cache still holding it.
            var position = ClientCache.EventCache.GetStoredEventCoordinate(EventId);
            MapManager.Instance.AreaHandler.ForceAreaUpdate(position.ClusterId, position.AreaId);
        }

        override protected void Reset()
        {
            EventId = Guid.Empty;
            EndTime = DateTime.MinValue;
            // Stops the per-second UpdateTime started by SetUpTimer, so a pooled instance stops
            // ticking.
            CancelInvoke();
        }
    }
}
