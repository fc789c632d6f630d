/*
 * Drives the galaxy map scene through the event bus. StartSceneLoading stores the caller's finish
 * callback and fires MapStartEvent, whose listener later calls HandleLoadingMapCompleted. That
 * method fires MapLoadedEvent, invokes the stored callback, hides the loading cover and then moves
 * the camera to a pending new home. StartSceneUpdating fires MapUpdateEvent, whose completion only
 * fires MapLoadedEvent again. Neither completion handler looks at its success flag.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.Utility.Generic;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.Network.PhotonEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace LpClient.GalaxyMap.GameController
{
    public class GalaxyMapStart : SceneStart
    {
        [Header("Debug Settings")] 
        public MapGameMode Mode;
        public enum MapGameMode
        {
            Normal,
            Tutorial,
            DirectLoad,
            LocalMockup
        }

        public Transform FastNetworkContainer;
        private static System.Action bhb;
        
        private void OnEnable()
        {
            Mode = MapGameMode.Normal;
            if (Mode == MapGameMode.DirectLoad)
            {
                Events.AddListener<GameStartEvent>(HandleGameStartEvent);

                FastNetworkContainer.gameObject.SetActive(true);
            }
        }

        private void OnDisable()
        {
            if (Mode == MapGameMode.DirectLoad)
            {
                Events.RemoveListener<GameStartEvent>(HandleGameStartEvent);

                Destroy(FastNetworkContainer.gameObject);
                Destroy(FindObjectOfType<PhotonEngine>());
            }
        }


        public override void StartSceneLoading(System.Action callBackLoadingFinished)
        {
            // The callback is kept in a field because it is invoked later, from
            // HandleLoadingMapCompleted, once the MapStartEvent listener reports back.
            _loadingFinishedCallBack = callBackLoadingFinished;

            Events.Fire(new MapStartEvent{CallBack = HandleLoadingMapCompleted});
        }

        public override void StartSceneUpdating()
        {
            Events.Fire(new MapUpdateEvent { CallBack = HandleUpdatingMapCompleted });
        }


        private void HandleGameStartEvent(GameStartEvent e)
        {
            // The handler appends to the game start event's callback, so map loading begins when
            // that callback fires; its bool and the loading finish are ignored.
            e.CallBack += b =>
            {
                StartSceneLoading(delegate { });
            };
        }

        // MapManager.Instance handles (re)initialization of its submodules, we just want to fire a MapLoaded event (in the case of updating)
        private void HandleUpdatingMapCompleted(bool success)
        {
            // MapLoadedEvent fires even when the update reported failure.
            Events.Fire(new MapLoadedEvent());
        }

        /// <summary>
        /// Handles the completion event of the galaxy map loading.
        ///     - Notifies all subscribers of the map loaded event.
        ///     - Stops display loading cover.
        ///     - Initializes moving home sequence.
        /// </summary>
        private void HandleLoadingMapCompleted(bool success)
        {
            Events.Fire(new MapLoadedEvent());

            // Order matters: MapLoadedEvent listeners run before the caller learns loading
            // finished, and the cover is removed after that.
            _loadingFinishedCallBack.Invoke();

            StopDisplayingLoadingCover();

            InitMovingHomeSequence();
        }

        private void InitMovingHomeSequence()
        {
            // A null NewHomeLocation means no relocation is pending.
            if (ClientCache.NewHomeLocation == null)
            {
                return;
            }

            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToCoordinate(
                ClientCache.NewHomeLocation.ClusterId,
                ClientCache.NewHomeLocation.AreaId,
                ClientCache.NewHomeLocation.Slot);

            // Only cluster and area are copied to the own player; the slot is used solely as the
            // camera target.
            ClientCache.OwnPlayer.ClusterId = ClientCache.NewHomeLocation.ClusterId;
            ClientCache.OwnPlayer.AreaId = ClientCache.NewHomeLocation.AreaId;

            // Clearing the location makes the move run once per relocation instead of on every
            // later load.
            ClientCache.NewHomeLocation = null;
        }
    }
}
