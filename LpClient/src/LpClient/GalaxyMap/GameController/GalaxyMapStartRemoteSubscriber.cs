/*
 * Groups the live-server map event handlers behind IGalaxyMapStartSubscriber, so the scene can
 * turn them all on or off in one call. Four handlers are built in the constructor from the
 * injected MonoBehaviour and pending-request handler. The alliance status handler arrives
 * ready-made from Zenject. Subscribe and Unsubscribe visit the same five handlers in the same
 * order.
 */
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using System;
using UnityEngine;
using Zenject;

namespace LpClient.GalaxyMap.GameController
{
    public class GalaxyMapStartRemoteSubscriber : IGalaxyMapStartSubscriber
    {
        private readonly IPendingNetworkRequestHandler _pendingNetworkRequestHandler;

        private readonly MapGenericEventHandler _mapGenericEventHandler;
        private readonly MapFetchHandler _mapFetchHandler;
        private readonly MapGetDataHandler _mapGetDataHandler;
        private readonly MapAllianceStatusHandler _mapAllianceStatusHandler;
        private readonly MapAllianceActivityHandler _mapAllianceActivityHandler;


        /// <summary>
        /// Zenject supplies all three constructor arguments when it creates this subscriber.
        /// </summary>
        [Inject]
        public GalaxyMapStartRemoteSubscriber(MonoBehaviour unityObject, IPendingNetworkRequestHandler pendingNetworkRequestHandler, MapAllianceStatusHandler mapAllianceStatusHandler)
        {
            _pendingNetworkRequestHandler = pendingNetworkRequestHandler;
            // The alliance status handler is injected rather than built here, so its own
            // dependencies come from the container.
            _mapAllianceStatusHandler = mapAllianceStatusHandler;
            
            // Every handler built here receives the same pending-request handler instance, so they
            // share one tracker of required requests.
            _mapGenericEventHandler = new MapGenericEventHandler(unityObject, pendingNetworkRequestHandler);
            _mapFetchHandler = new MapFetchHandler(unityObject, pendingNetworkRequestHandler);
            _mapGetDataHandler = new MapGetDataHandler(unityObject, pendingNetworkRequestHandler);
            _mapAllianceActivityHandler = new MapAllianceActivityHandler(unityObject, pendingNetworkRequestHandler);
        }


        public void Subscribe()
        {
            _mapGenericEventHandler.Subscribe();
            _mapFetchHandler.Subscribe();
            _mapGetDataHandler.Subscribe();
            _mapAllianceStatusHandler.Subscribe();
            _mapAllianceActivityHandler.Subscribe();
        }

        public void Unsubscribe()
        {
            _mapGenericEventHandler.Unsubscribe();
            _mapFetchHandler.Unsubscribe();
            _mapGetDataHandler.Unsubscribe();
            _mapAllianceStatusHandler.Unsubscribe();
            _mapAllianceActivityHandler.Unsubscribe();
        }
    }
}
