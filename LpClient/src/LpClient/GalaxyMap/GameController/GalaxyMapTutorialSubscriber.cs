/*
 * Tutorial counterpart of the remote subscriber that wires only a generic handler and a fetch
 * handler. Both come from the TutorialEventHandler namespace through the aliases below and are
 * built from the injected MonoBehaviour and pending-request handler. Subscribe and Unsubscribe
 * forward to both handlers in the same order.
 */
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using UnityEngine;
using Zenject;
using MapTutorialGenericEventHandler = LpClient.GalaxyMap.GameController.TutorialEventHandler.MapTutorialGenericEventHandler;
using MapTutorialFetchHandler = LpClient.GalaxyMap.GameController.TutorialEventHandler.MapTutorialFetchHandler;

namespace LpClient.GalaxyMap.GameController
{
    public class GalaxyMapTutorialSubscriber : IGalaxyMapStartSubscriber
    {
        private readonly IPendingNetworkRequestHandler _pendingNetworkRequestHandler;

        private readonly MapTutorialGenericEventHandler _mapGenericEventHandler;
        private readonly MapTutorialFetchHandler _mapFetchHandler;

        /// <summary>
        /// Zenject injects the Unity object and the pending-request handler, which are passed on to
        /// both tutorial handlers.
        /// </summary>
        [Inject]
        public GalaxyMapTutorialSubscriber(MonoBehaviour unityObject, IPendingNetworkRequestHandler pendingNetworkRequestHandler)
        {
            _pendingNetworkRequestHandler = pendingNetworkRequestHandler;

            _mapGenericEventHandler = new MapTutorialGenericEventHandler(unityObject, pendingNetworkRequestHandler);
            _mapFetchHandler = new MapTutorialFetchHandler(unityObject, pendingNetworkRequestHandler);
        }


        public void Subscribe()
        {
            _mapGenericEventHandler.Subscribe();
            _mapFetchHandler.Subscribe();
        }

        public void Unsubscribe()
        {
            _mapGenericEventHandler.Unsubscribe();
            _mapFetchHandler.Unsubscribe();
        }
    }
}
