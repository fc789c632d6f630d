/*
 * Tutorial version of the generic map event handler. On map load it only focuses the object
 * handler, and on map end it cancels any touch selection before running the event's callback.
 */
using UnityEngine;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;

namespace LpClient.GalaxyMap.GameController.TutorialEventHandler
{
    public class MapTutorialGenericEventHandler : MapGenericEventHandler
    {
        public MapTutorialGenericEventHandler(MonoBehaviour unityObject,
            IPendingNetworkRequestHandler pendingNetworkRequestHandler)
            : base(unityObject, pendingNetworkRequestHandler)
        {
        }

        protected override void HandleMapLoadedEvent(MapLoadedEvent e)
        {

            MapManager.Instance.ObjectHandler.Focus();
        }

        protected override void HandleMapEndEvent(MapEndEvent e)
        {
            // Selection is cancelled first so the callback runs with no object still selected.
            MapTouchHandler.Instance.CancelSelecting();
			e.CallBack();
        }
    }
}
