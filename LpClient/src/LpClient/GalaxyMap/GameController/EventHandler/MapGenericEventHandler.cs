/*
 * Refreshes galaxy map state when the map loads, updates or ends and when the player levels up.
 * Subscribe registers four listeners on the shared Events bus and Unsubscribe removes the same
 * four, so the two calls must be paired. On load, the handler refreshes the event area and focuses
 * the object handler. It then starts a coroutine that waits one frame before swapping the tutorial
 * radar search for the regular one. Update and end each do their own work first and then invoke
 * the callback carried on the event.
 */
using CommonData.TypeEnums;
using Common.NetworkCodes;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.GameController.EventHandler
{
    public class MapGenericEventHandler : BaseEventHandler
    {
        public MapGenericEventHandler(MonoBehaviour unityObject, IPendingNetworkRequestHandler pendingNetworkRequestHandler)
            : base(unityObject, pendingNetworkRequestHandler)
        {
        }


        /// <summary>
        /// Handlers are passed as method groups, so Unsubscribe must name the same methods for the
        /// bus to find and remove them.
        /// </summary>
        public override void Subscribe()
        {
            Events.AddListener<MapLoadedEvent>(HandleMapLoadedEvent);
            Events.AddListener<MapUpdateEvent>(HandleMapUpdateEvent);
            Events.AddListener<MapEndEvent>(HandleMapEndEvent);
            Events.AddListener<PlayerLevelUpEvent>(HandlePlayerLevelUpEvent);
        }

        public override void Unsubscribe()
        {
            Events.RemoveListener<MapLoadedEvent>(HandleMapLoadedEvent);
            Events.RemoveListener<MapUpdateEvent>(HandleMapUpdateEvent);
            Events.RemoveListener<MapEndEvent>(HandleMapEndEvent);
            Events.RemoveListener<PlayerLevelUpEvent>(HandlePlayerLevelUpEvent);
        }

        protected virtual void HandleMapLoadedEvent(MapLoadedEvent e)
        {
            // The direct cast requires the handler registered for AreaType.Event to be an
            // EventAreaHandler.
            var eventAreaHandler =
                (EventAreaHandler)MapManager.Instance.AreaHandler.GetAreaTypeHandler(AreaType.Event);
            
            eventAreaHandler.ForceUpdateRecentlyScoutedEventArea();
            
            MapManager.Instance.ObjectHandler.Focus();

            // The coroutine is hosted on the Unity object passed to the constructor, because this
            // handler is not itself a MonoBehaviour.
            UnityObject.StartCoroutine(HandleRadarSearch());
        }

        protected System.Collections.IEnumerator HandleRadarSearch()
        {
            // Yielding null postpones the radar checks until the next frame, after the current
            // load work has finished.
            yield return null;

            // The radar search is touched only when the player owns a radar and has reached the
            // event tutorial checkpoint; otherwise the coroutine ends here.
            if (ClientCache.OwnBuildingManager.HasRadar && ClientCache.CheckpointManager.CheckpointIsReached(Common.Tutorial.TutorialCheckpoint.CompletedEventTutorial))
            {
                // Any leftover tutorial search is destroyed first, so it never runs alongside the
                // regular radar search.
                var searchTutorial = SingletonMonoBehaviourSimple<MapSearchManager>.Instance.GetSearch("TutorialRadarEventSearch");

                if (searchTutorial != null)
                {
                    searchTutorial.Destroy();
                }

                var search = SingletonMonoBehaviourSimple<MapSearchManager>.Instance.GetSearch("RadarEventSearch");
               
                // An existing "RadarEventSearch" is refreshed in place rather than started again,
                // so repeated map loads keep a single search under that key.
                if (search != null)
                {
                    search.UpdateSearch(null);
                }
                else
                {
                    SingletonMonoBehaviourSimple<MapSearchManager>.Instance.StartSearch("RadarEventSearch",
                        typeof (EventSearch), delegate { });
                }
            }
        }

        protected virtual void HandleMapUpdateEvent(MapUpdateEvent e)
        {   
            InitPlayerRadar();

            // Success is always reported, including when InitPlayerRadar returned early.
            e.CallBack.Invoke(true);
        }

        private void InitPlayerRadar()
        {
            // Player objects are re-typed only while the alliance seed is visible; otherwise they
            // are left as they are.
            if (!ClientCache.OwnBuildingManager.IsAllianceSeedVisible)
            {
                return;
            }

            MapManager.Instance.ObjectHandler.UpdateExistingGalaxyObjectsType(GalaxyObjectType.Player);
        }

        protected virtual void HandleMapEndEvent(MapEndEvent e)
        {
            // The build mode manager instance may not exist, so it is unregistered only when
            // present.
            if (MapAllianceBuildModeManager.Instance != null)
            {
                MapAllianceBuildModeManager.Instance.UnregisterBuildMode();
            }

            LpClient.GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();

            // The callback runs only after build mode and touch selection have been cleared.
            e.CallBack.Invoke();
        }

        protected virtual void HandlePlayerLevelUpEvent(PlayerLevelUpEvent e)
        {
            var normalAreaHandler =
                (NormalAreaHandler) MapManager.Instance.AreaHandler.GetAreaTypeHandler(AreaType.Normal);

            // Casting a null handler yields null, so a missing normal area handler ends the
            // level-up handling before bots or the own player level are updated.
            if (normalAreaHandler == null)
            {
                return;
            }

            normalAreaHandler.UpdateAllExistingBots();

            MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnPlayerLevel();
        }
    }
}
