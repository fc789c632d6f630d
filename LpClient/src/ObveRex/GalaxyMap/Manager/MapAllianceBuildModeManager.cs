/*
 * Runs the alliance build mode on the galaxy map: entering and leaving it through game events
 * whose callbacks confirm or roll back the IsInBuildMode flag, a per-frame timer that ends the
 * mode once elapsed time passes the allowed edit time, and placing new stations or dragging
 * existing ones between the own alliance's orbit slots. Pan events from MapTouchHandler's gesture
 * wrapper drive the drag: HandleOnPanRecognized moves the placing or selected object and frees its
 * slot, and HandleOnPanFinished saves a valid move or snaps a new station to a suitable slot.
 * Update recolors invalid placements and gates the confirm button each frame. When a move or build
 * is confirmed, slot occupancy, the area cache and a server event are updated together.
 */
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.GUI;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.UIRevamped;
using LpClient.UIRevamped.AllianceInfo;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using System;
using System.Collections;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager
{
    /// <summary>
    /// Implements IBuildModeManager; other code reaches it through the static Instance that Awake
    /// assigns.
    /// </summary>
    public class MapAllianceBuildModeManager : MonoBehaviour, IBuildModeManager
    {
        #region Instance Fields
        public static MapAllianceBuildModeManager Instance;
        // Common UI widgets
        public Transform BuildModeDisplay;
        public UIButton BuildStationButton;
        public UIButton StationBuildConfirmButton;
        public UIButton StationBuildCancelButton;
        public UIButton StartBuildModeButton;
        public UIButton ExitBuildModeButton;
        /// <summary>
        /// Highlight color applied in Update to a placing or dragged object whose nearest slot is
        /// missing, occupied or unsuitable.
        /// </summary>
        public Color InvalidStationPlacementColor;

        /// <summary>
        /// Grows by Time.deltaTime each frame in build mode and is zeroed on enable and when the
        /// mode is left.
        /// </summary>
        private float _elapsedEditTime;
        /// <summary>
        /// Starts at InitialEditTimeSeconds and grows only through ExtendMaxEditTime, capped at
        /// MaxEditTimeSeconds.
        /// </summary>
        private float _maxEditTimeSeconds;

        // Cache Stations that are placed in edit mode
        private Transform _currentPlacing;
        /// <summary>
        /// Object the current drag has started moving; HandleMoving sets it and HandleOnPanFinished
        /// clears it, so a slot is freed only once per drag and Update checks the selected object
        /// only while a drag is under way.
        /// </summary>
        private Transform _lastMovedObject;

        private Transform _homeButton;
        #endregion

        #region Instance Properties
        /// <summary>
        /// Both wrappers return null until MapTouchHandler.Instance exists, which
        /// SubscribeGestureWrapperHandlers waits for.
        /// </summary>
        private CameraGestureInputHandler GestureHandler
        {
            get { return MapTouchHandler.Instance == null ? null : MapTouchHandler.Instance.MapGestureInputHandler; }
        }
        private GestureProcessingWrapper GestureWrapper
        {
            get { return MapTouchHandler.Instance == null ? null : MapTouchHandler.Instance.GestureProcessingWrapper; }
        }

        /// <summary>
        /// Looks up a sibling named "HomeButton" under this object's parent and caches it; the
        /// lookup repeats on each access while it finds nothing.
        /// </summary>
        public Transform HomeButton
        {
            get
            {
                if (_homeButton == null)
                {
                    _homeButton = gameObject.transform.parent.Find("HomeButton");
                }

                return _homeButton;
            }
        }

        /// <summary>
        /// Unlike the gesture properties, these two assume MapTouchHandler.Instance is not null.
        /// </summary>
        private Transform CurrentSelected
        {
            get { return MapTouchHandler.Instance.CurrentSelected; }
        }
        private GalaxyObject CurrentSelectedObject
        {
            get { return MapTouchHandler.Instance.CurrentSelectedObject; }
        }
        public GalaxyObject CurrentPlacingObject
        {
            get { return CurrentPlacing == null ? null : CurrentPlacing.GetComponent<GalaxyObject>(); }
        }
        /// <summary>
        /// In build mode, assigning an object shows the potential slots for it and assigning null
        /// hides all slots; outside build mode it only stores the value.
        /// </summary>
        public Transform CurrentPlacing
        {
            get { return _currentPlacing; }
            set
            {
                _currentPlacing = value;

                if (IsInBuildMode)
                {
                    var slotManager = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager;

                    if (_currentPlacing != null)
                    {
                        slotManager.ToggleDisplayPotentialSlot(true, CurrentPlacingObject);
                    }
                    else
                    {
                        slotManager.ToggleAllSlots(false);
                    }
                }
            }
        }
        public bool IsInBuildMode { get; private set; }

        /// <summary>
        /// Null-checks the slot manager before hiding slots, so leaving the mode does not throw
        /// when it is absent.
        /// </summary>
        private void RestoreAllSlots()
        {
            var allianceSlotManager = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager;

            if (allianceSlotManager != null)
            {
                allianceSlotManager.ToggleAllSlots(false);
            }
        }

        private void UnboundPlayerFromAlliance()
        {
            var mapCameraInstance = SingletonMonoBehaviourSimple<CameraWrapper>.Instance;
            mapCameraInstance.UnboundCamera();
        }

        /// <summary>
        /// Limits the camera to an area around the own alliance, using the build-mode zoom, spring
        /// and width values from config.
        /// </summary>
        private void BoundPlayerToAlliance()
        {
            var ownObject = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceObject;
            var mapCameraInstance = SingletonMonoBehaviourSimple<CameraWrapper>.Instance;
            mapCameraInstance.BoundCamera(ownObject.transform.position, Common.Constants.Conf.Instance.ZoomConstant.MapBuildModeMaxZoom, Common.Constants.Conf.Instance.ZoomConstant.MapBuildModeMaxSpring, Common.Constants.Conf.Instance.ZoomConstant.MapBuildModeBoundWidth);
        }
        #endregion

        /// <summary>
        /// Written by SaveMoveResult: first the dragged position, then overwritten with the snapped
        /// slot position.
        /// </summary>
        public Vector2 LastSelectedBuildingValidLocation { get; set; }

        #region MonoBehaviour
        void Awake()
        {
            Instance = this;
            // Sets the first time limit before OnEnable runs, and OnEnable resets it again anyway.
            _maxEditTimeSeconds = Common.Constants.Conf.Instance.StationBuildingEditModeConstant.InitialEditTimeSeconds;
        }

        void OnEnable()
        {
            ResetMaxEditTime();
            ResetElapsedEditTime();

            // Subscription is deferred to a coroutine because MapTouchHandler and its wrapper may
            // not exist yet when this object is enabled.
            StartCoroutine(SubscribeGestureWrapperHandlers());
        }

        private IEnumerator SubscribeGestureWrapperHandlers()
        {
            // Polls once per frame until the wrapper appears, then subscribes both pan handlers
            // once.
            while (GestureWrapper == null)
            {
                yield return null;
            }

            GestureWrapper.OnPanRecognized += HandleOnPanRecognized;
            GestureWrapper.OnPanFinished += HandleOnPanFinished;
        }

        void OnDisable()
        {
            // Unsubscribes only if the wrapper can still be reached.
            if (GestureWrapper != null)
            {
                GestureWrapper.OnPanRecognized -= HandleOnPanRecognized;
                GestureWrapper.OnPanFinished -= HandleOnPanFinished;
            }
        }

        void Update()
        {
            if (IsInBuildMode)
            {
                _elapsedEditTime += Time.deltaTime;

                // For example, with an initial limit of 300 s and one 120 s extension, the mode
                // ends on the first frame where elapsed time exceeds 420 s.
                if (_elapsedEditTime > _maxEditTimeSeconds)
                {
                    // This clears IsInBuildMode at once, but the remaining checks in this frame
                    // still run because they are already inside the outer block.
                    UnregisterBuildMode();
                }

                if (CurrentPlacing != null)
                {
                    // The confirm button is enabled only while the placing object's nearest slot
                    // is free and suitable.
                    if (IsMoveValid(CurrentPlacing))
                    {
                        StationBuildConfirmButton.SetIsEnabled(true);
                        CurrentPlacingObject.ToggleHighlightActive(false);
                    }
                    else
                    {
                        StationBuildConfirmButton.SetIsEnabled(false);
                        CurrentPlacingObject.ToggleHighlightActive(true);
                        CurrentPlacingObject.SetHighlightColor(InvalidStationPlacementColor);
                    }
                }

                // Checked only during a drag, because _lastMovedObject is set by HandleMoving and
                // cleared when the pan finishes.
                if (CurrentSelected != null && _lastMovedObject != null)
                {
                    // Do not highlight moving try on the ally station sun
                    if (!CurrentSelectedObject.Data.IsAllianceSun)
                    {
                        if (IsMoveValid(CurrentSelected))
                        {
                            CurrentSelectedObject.ToggleHighlightActive(false);
                        }
                        else
                        {
                            CurrentSelectedObject.ToggleHighlightActive(true);
                            CurrentSelectedObject.SetHighlightColor(InvalidStationPlacementColor);
                        }
                    }
                }
            }
        }

        #endregion
        #region Instance Methods

        /// <summary>
        /// Enters build mode without caring about the result.
        /// </summary>
        public void RegisterBuildMode()
        {
            RegisterBuildModeWithCallBack
            (
                success =>
                {

                }
            );
        }
        public void RegisterBuildModeWithCallBack(Action<bool> callBack)
        {
            if (IsInBuildMode == false)
            {
                // Set before the event fires, so a second call made while the request is pending
                // does not fire the event again; the failure callback reverts it.
                IsInBuildMode = true;

                Events.Fire
                (
                    new GalaxyMap.GameEvent.AllianceStartMapBuildModeEvent
                    {
                        CallBack = (success) =>
                        {
                            if (success)
                            {
                                // The display is switched on only after the start event reports
                                // success.
                                EnableBuildModeDisplay();
                            }
                            else
                            {
                                IsInBuildMode = false;
                            }

                            callBack(success);
                        }
                    }
                );
            }
            else
            {
                // Already in build mode counts as success, so the callback always runs.
                callBack(true);
            }
        }

        public void UnregisterBuildMode()
        {
            UnregisterBuildModeWithCallBack
            (
                success =>
                {

                }
            );
        }

        /// <summary>
        /// Mirrors RegisterBuildModeWithCallBack: the selection is cancelled and the flag is
        /// cleared before the stop event, then set back to true if the event reports failure.
        /// </summary>
        public void UnregisterBuildModeWithCallBack(Action<bool> callBack)
        {
            if (IsInBuildMode)
            {
                MapTouchHandler.Instance.CancelSelecting();

                IsInBuildMode = false;
                Events.Fire
                (
                    new GalaxyMap.GameEvent.AllianceStopMapBuildModeEvent
                    {
                        CallBack = (success) =>
                        {
                            if (success)
                            {
                                DisableBuildModeDisplay();
                            }
                            else
                            {
                                IsInBuildMode = true;
                            }

                            callBack(success);
                        }
                    }
                );
            }
            else
            {
                callBack(true);
            }
        }

        /// <summary>
        /// Turns off the dynamic loader and moves the camera to the own alliance; only when that
        /// move completes does it bound the camera, switch the build UI on, hide the start and home
        /// buttons, and build the ring for the alliance's next level.
        /// </summary>
        private void EnableBuildModeDisplay()
        {
            SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.IsDynamicLoaderEnabled = false;
            var ownAllianceGO = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceObject;
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithTime(
                ownAllianceGO.transform.position,
                Common.Constants.Conf.Instance.ZoomConstant.AllianceEditModeFocuserTime,
                Common.Constants.Conf.Instance.ZoomConstant.DefaultMapSceneZoom,
                () =>
                {
                    BoundPlayerToAlliance();
                    BuildModeDisplay.gameObject.SetActive(true);
                    StartBuildModeButton.gameObject.SetActive(false);
                    HomeButton.gameObject.SetActive(false);
                    ownAllianceGO.AllianceSlotManager.InitializeNextLevelRing(ownAllianceGO.Data.Level);
                }
            );
        }

        /// <summary>
        /// Undoes EnableBuildModeDisplay right away: it hides slots, resets both timers, recycles
        /// any station still being placed, turns the loader back on, unbounds the camera, restores
        /// the buttons and removes the next-level ring.
        /// </summary>
        private void DisableBuildModeDisplay()
        {
            RestoreAllSlots();
            ResetElapsedEditTime();
            ResetMaxEditTime();

            CancelBuildingStation();
            SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.IsDynamicLoaderEnabled = true;

            var ownAllianceGO = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceObject;

            UnboundPlayerFromAlliance();

            BuildModeDisplay.gameObject.SetActive(false);
            StartBuildModeButton.gameObject.SetActive(true);
            HomeButton.gameObject.SetActive(true);
            ownAllianceGO.AllianceSlotManager.DestroyNextLevelRing();
        }

        /// <summary>
        /// Outside build mode, shows the start button only if the permission check allows building;
        /// inside build mode the button stays as the display set it.
        /// </summary>
        public void InitBuildButton()
        {
            if(IsInBuildMode == false)
            StartBuildModeButton.gameObject.SetActive(AlliancePermission.IsAllowedToBuild(null));
        }

        public void ResetMaxEditTime()
        {
            _maxEditTimeSeconds = Common.Constants.Conf.Instance.StationBuildingEditModeConstant.InitialEditTimeSeconds;
        }

        public void ResetElapsedEditTime()
        {
            _elapsedEditTime = 0f;
        }

        /// <summary>
        /// Adds one extension and clamps the result to the range from initial to maximum; e.g.
        /// initial 300, extension 120, max 600 gives 420, then 540, then 600 and stays there.
        /// </summary>
        public void ExtendMaxEditTime()
        {
            _maxEditTimeSeconds += Common.Constants.Conf.Instance.StationBuildingEditModeConstant.EditTimeExtensionsSeconds;
            _maxEditTimeSeconds = Mathf.Clamp(_maxEditTimeSeconds, Common.Constants.Conf.Instance.StationBuildingEditModeConstant.InitialEditTimeSeconds, Common.Constants.Conf.Instance.StationBuildingEditModeConstant.MaxEditTimeSeconds);
        }

        /// <summary>
        /// Picks the potential station slot that the slot manager returns as closest; if there is
        /// none, a popup is shown instead. Otherwise it locks the exit and build buttons until
        /// confirm or cancel, creates a local object at the slot with level 0 and an empty station
        /// id, makes it the placing object and moves the camera to it.
        /// </summary>
        public void TrySpawnStation(CommonData.TypeEnums.AllianceStationType subType)
        {
            ResetPlacingBuilding();
            MapTouchHandler.Instance.CancelSelecting();

            var firstAvailableSlot = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.GetClosestPotentialAllianceSlot(CommonData.TypeEnums.GalaxyObjectType.Station);
            if (firstAvailableSlot != null)
            {
                ExitBuildModeButton.SetIsEnabled(false);
                BuildStationButton.SetIsEnabled(false);

                var workingGo = MapManager.Instance.ObjectHandler.GenerateObject(firstAvailableSlot.transform.position);
                var workingAllianceObject = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceObject;

                // The chosen slot number is cast to byte for the object's coordinates.
                workingGo.Data.SetCoordinateData(workingAllianceObject.Data.ClusterId, workingAllianceObject.Data.AreaIndex, (byte)firstAvailableSlot.GalaxySlotNumber, workingAllianceObject.Data.AllianceSlotNumber);

                var newCommonData = new CommonData.EntityCommons.NewGalaxyObjectCommon
                {
                    Type = (byte)CommonData.TypeEnums.GalaxyObjectType.Station,
                    SubType = (byte)subType,
                    Level = (byte)0
                };
                // The empty Id and IsUpgrading flag stay until the create event's callback in
                // ConfirmBuildingStation replaces StationCommon.
                var stationCommon = new CommonData.EntityCommons.AllianceStationCommon
                {
                    Id = Guid.Empty,
                    AllianceId = workingAllianceObject.Data.TargetId,
                    IsUpgrading = true
                };
                workingGo.Data.NewGalaxyObjectCommon = newCommonData;
                workingGo.Data.StationCommon = stationCommon;

                // Assigning through the property shows the potential slots for the new station.
                CurrentPlacing = workingGo.transform;
                MapTouchHandler.Instance.CancelSelecting();

                SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(workingGo.transform.position,
                    Common.Constants.Conf.Instance.ZoomConstant.GalaxyMapFocuserSpeed,
                    Common.Constants.Conf.Instance.ZoomConstant.DefaultMapSceneZoom);
            }
            else
            {
                SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(Common.Enum.PopupType.NoAllianceStationSlotLeft);
            }
        }

        /// <summary>
        /// Runs only when the placing object's nearest slot is free and suitable.
        /// </summary>
        public void ConfirmBuildingStation()
        {
            if (IsMoveValid(CurrentPlacing))
            {
                ExitBuildModeButton.SetIsEnabled(true);
                BuildStationButton.SetIsEnabled(true);

                // Records the slot in the object's data, in the own alliance's children indexed by
                // slot, and as the slot's occupant, all before the server event is fired.
                var closetSlot = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.GetSlotCloseTo(CurrentPlacing.position);

                var currentPlacingObject = CurrentPlacingObject;
                currentPlacingObject.Data.SlotIndex = (byte)closetSlot.GalaxySlotNumber;
                MapManager.Instance.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject()[currentPlacingObject.Data.SlotIndex] = currentPlacingObject;
                closetSlot.OccupyingObject = currentPlacingObject;

                Events.Fire(new GalaxyMap.GameEvent.AllianceCreateStationEvent
                {
                    AllianceStationType = (CommonData.TypeEnums.AllianceStationType)currentPlacingObject.Data.SubType,
                    SlotIndex = closetSlot.GalaxySlotNumber,
                    CallBack = (buildResult, newGalaxyObjectCommon, allianceStationCommon) =>
                    {
                        currentPlacingObject.Data.TargetId = newGalaxyObjectCommon.TargetId;
                        currentPlacingObject.Data.StationCommon = allianceStationCommon;
                    }
                });

                // Clears only the reference; the confirmed object stays on the map.
                ResetPlacingBuilding();
            }
        }

        /// <summary>
        /// Re-enables the buttons even when nothing is being placed, then recycles the pending
        /// object if there is one.
        /// </summary>
        public void CancelBuildingStation()
        {
            ExitBuildModeButton.SetIsEnabled(true);
            BuildStationButton.SetIsEnabled(true);
            if (CurrentPlacingObject != null)
            {
                CurrentPlacingObject.Recycle();
            }

            ResetPlacingBuilding();
        }

        private void ResetPlacingBuilding()
        {
            CurrentPlacing = null;
        }

        /// <summary>
        /// Returns true only if a slot is close to the transform, has no occupant, and suits the
        /// object's type; a null transform returns false.
        /// </summary>
        private bool IsMoveValid(Transform stationTransform)
        {
            if (stationTransform != null)
            {
                var buildingOrbitTracker = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager;
                var closetSlot = buildingOrbitTracker.GetSlotCloseTo(stationTransform.position);
                var targetGalaxyObject = stationTransform.GetComponent<GalaxyObject>();

                if (closetSlot != null && closetSlot.OccupyingObject == null && buildingOrbitTracker.IsSlotSuitable((CommonData.TypeEnums.GalaxyObjectType)targetGalaxyObject.Data.Type, closetSlot.GalaxySlotNumber))
                {
                    return true;
                }
            }
            return false;
        }

        private void MoveObjectTo(Transform building, Vector2 destination)
        {
            // The Vector2 destination becomes a Vector3 with z set to 0.
            building.gameObject.transform.position = destination;
        }

        /// <summary>
        /// Snaps only to a nearby slot that suits the object's type; occupancy is not checked here,
        /// and without such a slot the object stays where the pan left it.
        /// </summary>
        private void SnapObjectToCloset(Transform building, Vector2 destination)
        {
            var orbitTracker = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager;
            var closetSlot = orbitTracker.GetSlotCloseTo(destination);

            if (closetSlot != null)
            {
                var targetGalaxyObject = building.GetComponent<GalaxyObject>();
                if (MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.IsSlotSuitable((CommonData.TypeEnums.GalaxyObjectType)targetGalaxyObject.Data.Type, closetSlot.GalaxySlotNumber))
                {
                    building.gameObject.transform.position = closetSlot.transform.position;
                }
            }
        }

        /// <summary>
        /// Expects IsMoveValid(CurrentSelected) to hold; it marks the nearest slot occupied, snaps
        /// the object to it and updates SlotIndex, moves the cached entry, then tells the server.
        /// </summary>
        private void SaveMoveResult()
        {
            LastSelectedBuildingValidLocation = CurrentSelected.position;

            var closetSlot = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.GetSlotCloseTo(CurrentSelected.position);
            closetSlot.OccupyingObject = CurrentSelected.GetComponent<GalaxyObject>();
            // Read before SlotIndex is overwritten so HandleCachedData can remove the old key.
            var originalSlot = CurrentSelectedObject.Data.SlotIndex;
            var destinationSlot = (byte)closetSlot.GalaxySlotNumber;

            CurrentSelected.transform.position = closetSlot.transform.position;
            CurrentSelectedObject.Data.SlotIndex = destinationSlot;

            LastSelectedBuildingValidLocation = closetSlot.transform.position;

            HandleCachedData(originalSlot, destinationSlot);

            Events.Fire(new GalaxyMap.GameEvent.AllianceMoveObjectEvent()
            {
                CallBack = (moveResult) =>
                {

                },
                TargetId = CurrentSelectedObject.Data.TargetId,
                DestinationSlotIndex = destinationSlot
            });
        }

        /// <summary>
        /// Moves the object's cache entry from the old slot key to the new one, and only when both
        /// the cluster and the area cache exist.
        /// </summary>
        private void HandleCachedData(byte oldSlotIndex, byte newSlotIndex)
        {
            var clusterCache = MapManager.Instance.CacheRepository.GetClusterCacheById(CurrentSelectedObject.Data.ClusterId);
            if (clusterCache != null)
            {
                var areaCache = clusterCache.GetAreaCache(CurrentSelectedObject.Data.AreaIndex);
                if (areaCache != null)
                {
                    areaCache.Remove(oldSlotIndex);
                    areaCache.Add(newSlotIndex, CurrentSelectedObject.Data.NewGalaxyObjectCommon);
                }
            }
        }

        #endregion

        /// <summary>
        /// Ignores the alliance sun and overflow relics. On the first event of a pan it records
        /// whether the touch hit this object; only then does the object follow the finger and
        /// camera gestures are turned off so the map does not pan too.
        /// </summary>
        private void HandleMoving(Transform t, GestureInfo gesture)
        {
            if (!IsInBuildMode || t == null)
            {
                return;
            }

            var go = t.GetComponent<GalaxyObject>();
            if (go == null)
            {
                return;
            }

            if (go.Data.IsAllianceSun)
            {
                return;
            }

            if (go.Data.IsOverflowRelic)
            {
                return;
            }


            if (MapTouchHandler.Instance.PanInProgress == false)
            {
                // Decided only once per pan, because HandleOnPanRecognized sets PanInProgress to
                // true only after this call.
                MapTouchHandler.Instance.PanTouched = MapTouchHandler.Instance.TouchedObject(gesture.touchLocation) == t;
            }

            if (MapTouchHandler.Instance.PanTouched)
            {
                MoveObjectTo(t, NewInputController.ConvertWorldPosition(gesture.touchLocation));
                GestureHandler.IsEnabled = false;
            }

            // On the first event of a drag for this object, frees its current slot and shows where
            // it could go, so IsMoveValid can treat the original slot as free.
            if (_lastMovedObject != t)
            {
                _lastMovedObject = t;
                var slot = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.GetSlotAt(go.Data.SlotIndex);
                slot.OccupyingObject = null;
                MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.ToggleDisplayPotentialSlot(true, go);
            }
        }

        private void HandleOnPanRecognized(GestureInfo gesture)
        {
            if (!IsInBuildMode)
            {
                return;
            }

            // A station being placed takes priority over the selected object.
            if (CurrentPlacing != null)
            {
                HandleMoving(CurrentPlacing, gesture);
            }
            else if (CurrentSelected != null)
            {
                HandleMoving(CurrentSelected, gesture);
            }

            if (MapTouchHandler.Instance.PanInProgress == false)
            {
                MapTouchHandler.Instance.PanInProgress = true;
            }
        }

        /// <summary>
        /// Saves the selected object's move if it ended valid, snaps a station being placed, then
        /// resets the pan flags, turns camera gestures back on and clears _lastMovedObject so the
        /// next drag frees a slot again.
        /// </summary>
        private void HandleOnPanFinished(GestureInfo gesture)
        {
            if (!IsInBuildMode)
            {
                return;
            }

            if (IsMoveValid(CurrentSelected))
            {
                SaveMoveResult();
            }

            if (CurrentPlacing != null)
            {
                SnapObjectToCloset(CurrentPlacing, CurrentPlacing.position);
            }

            MapTouchHandler.Instance.PanTouched = false;
            MapTouchHandler.Instance.PanInProgress = false;
            GestureHandler.IsEnabled = true;

            _lastMovedObject = null;
        }
    }
}
