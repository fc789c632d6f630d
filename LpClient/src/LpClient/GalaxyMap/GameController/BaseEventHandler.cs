/*
 * Abstract base for galaxy map event handlers: it keeps the MonoBehaviour and the pending network
 * request handler passed to its constructor for subclasses, which must supply matching Subscribe
 * and Unsubscribe methods.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using Zenject;

namespace LpClient.GalaxyMap.GameController
{
    [SuppressMessage("ReSharper", "VirtualMemberNeverOverriden.Global")]
    public abstract class BaseEventHandler 
    {
        protected MonoBehaviour UnityObject;
        protected MapNetworkRequestHandler.IPendingNetworkRequestHandler PendingNetworkRequestHandler;

        protected BaseEventHandler(MonoBehaviour unityObject, MapNetworkRequestHandler.IPendingNetworkRequestHandler pendingNetworkRequestHandler)
        {
            UnityObject = unityObject;
            PendingNetworkRequestHandler = pendingNetworkRequestHandler;
        }

        public abstract void Subscribe();

        public abstract void Unsubscribe();
    }
}
