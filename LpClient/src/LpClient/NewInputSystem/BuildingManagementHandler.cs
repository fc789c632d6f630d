/*
 * Turns tap, long-press and pan gestures into selecting, dragging and grid-snapping buildings in
 * the base view. While enabled it listens to the gesture wrapper. A tap or long press on a
 * building selects it, a pan that starts on the selected or placing building drags it, and the end
 * of the pan hands the move to BuildingManager if the new spot has no overlap. Two properties hold
 * the selected and placing building, and their setters switch highlights on and off. The last
 * valid position is kept so that cancelling a selection snaps the building back.
 */
using LpClient.Audio;
using LpClient.BuildingSystem.Building;
using LpClient.BuildingSystem.Building.BuildingComponents;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Utility.Generic;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

using System.Collections.Generic;


using CommonData;
using TypeEnums = CommonData.TypeEnums;

using JetBrains.Annotations;

namespace LpClient.NewInputSystem
{
    public class BuildingManagementHandler : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and again in each OnEnable, so it refers to the most recently enabled
        /// instance.
        /// </summary>
        public static BuildingManagementHandler Instance;

        /// <summary>
        /// Only colliders on this layer count as building visuals in BuildingTouched.
        /// </summary>
        public UnityLayer BuildingVisualLayer;

        /// <summary>
        /// Camera gesture handler, switched off while a building is dragged so the drag does not
        /// also move the camera, and switched back on when the pan ends.
        /// </summary>
        public CameraGestureInputHandler GestureHandler;

        /// <summary>
        /// Minimum world distance a selected building must move before BuildingManager is asked to
        /// save the move.
        /// </summary>
        public static float DEAD_ZONE = 0.1f;

        /// <summary>
        /// Distance each highlighted child is shifted along the camera axis while selected.
        /// </summary>
        public static float VISUAL_OFFSET = 100f;

        [UsedImplicitly]
        public InputProcessingWrapper.GestureProcessingWrapper ProcessingWrapper
        {
            get { return InputProcessingWrapper.GestureProcessingWrapper.Instance; }
        }

        public Dictionary<TypeEnums.BuildingType, Transform> BuildingVisualPrefabs
        {
            // ReSharper disable once HeapView.ObjectAllocation.Evident
            get { return BuildingManager.instance.BuildingVisualPrefabs; }
        }

        private Transform _currentPlacingBuilding;
        public Transform CurrentPlacingBuilding
        {
            get { return _currentPlacingBuilding; }
            // The flag is whether the new value is non-null, and it is applied to both the old and
            // the new visual. Assigning null switches the previous visual's highlight off.
            set
            {
                ToggleVisualSelectedState(_currentPlacingBuilding, value != null);
                ToggleVisualSelectedState(value, value != null);
                _currentPlacingBuilding = value;
            }
        }

        private Transform _currentSelectedBuilding;
        public Transform CurrentSelectedBuilding
        {
            get { return _currentSelectedBuilding; }
            // Highlights like CurrentPlacingBuilding, and also fires
            // CurrentSelectedBuildingChangedEvent after the field changes so listeners see the new
            // state.
            set
            {
                ToggleVisualSelectedState(_currentSelectedBuilding, value != null);
                ToggleVisualSelectedState(value, value != null);
                _currentSelectedBuilding = value;
                GameEvents.Events.Fire(new CurrentSelectedBuildingChangedEvent { HasSelectedBuilding = _currentSelectedBuilding != null });
            }
        }

        private Camera _cachedMainCamera;
        private Camera MainCamera
        {
            get
            {
                // Unity's null check also treats a destroyed camera as null, so the camera is
                // fetched again in that case.
                if (_cachedMainCamera == null) _cachedMainCamera = Camera.main; 
                return _cachedMainCamera;
            }
        }


        
        // ##### Properties #####
        public bool AllowMove { get; set; }

        public bool AllowPlacementMove { get; set; }

        private bool _allowSelect = true;

        public bool AllowSelect
        {
            get { return _allowSelect; }
            set { _allowSelect = value; }
        }

        public bool ShowMovableArrow { get; set; }



        // ##### Functions #####

        [UsedImplicitly]
        private void Awake()
        {
            Instance = this;
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            Instance = this;

            ProcessingWrapper.OnTapRecognizedAndFinished += HandleOnTapRecognizedAndFinished;
            ProcessingWrapper.OnPanRecognized += HandleOnPanRecognized;
            ProcessingWrapper.OnPanFinished += HandleOnPanFinished;
            ProcessingWrapper.OnLongPressRecognized += HandleLongPressStart;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            ProcessingWrapper.OnTapRecognizedAndFinished -= HandleOnTapRecognizedAndFinished;
            ProcessingWrapper.OnPanRecognized -= HandleOnPanRecognized;
            ProcessingWrapper.OnPanFinished -= HandleOnPanFinished;
            ProcessingWrapper.OnLongPressRecognized -= HandleLongPressStart;

            // Returns any selected building to its last valid spot, so nothing is left mid-drag
            // while gestures are not handled.
            CancelSelectingBuilding();
        }

        private void HandleOnTapRecognizedAndFinished(InputProcessingWrapper.GestureInfo gesture)
        {
            // A tap on a building replaces the selection, while a tap on empty ground clears it.
            if (BuildingTouched(gesture.touchLocation) != null)
            {
                SelectBuilding(BuildingTouched(gesture.touchLocation));
            }
            else if (CurrentSelectedBuilding != null)
            {
                CancelSelectingBuilding();
            }
        }

        private void HandleLongPressStart(InputProcessingWrapper.GestureInfo gesture)
        {
            if (BuildingTouched(gesture.touchLocation) != null)
            {
                SelectBuilding(BuildingTouched(gesture.touchLocation));
            }
        }

        /// <summary>
        /// Decided once per pan: true when the pan began on the dragged building and that building
        /// may move.
        /// </summary>
        private bool _panTouchedBuilding;
        /// <summary>
        /// Set after the first pan update, so HandleMovingBuilding checks the starting touch only
        /// once per pan.
        /// </summary>
        private bool _panInProgress;

        private void HandleOnPanRecognized(InputProcessingWrapper.GestureInfo gesture)
        {
            // A building being placed takes priority over the selected one.
            if (CurrentPlacingBuilding != null && AllowPlacementMove)
            {
                HandleMovingBuilding(CurrentPlacingBuilding, gesture);
                _panInProgress = true;
            }
            else if (CurrentSelectedBuilding != null && AllowMove)
            {
                HandleMovingBuilding(CurrentSelectedBuilding, gesture);
                _panInProgress = true;
            }
        }

        private void HandleMovingBuilding(Transform buildingVisual, InputProcessingWrapper.GestureInfo gesture)
        {
            if (buildingVisual != null)
            {
                // The pan's original touch, not its current one, must hit this visual. Main
                // buildings and the Headquarters are never draggable.
                if (!_panInProgress && BuildingTouched(gesture.OriginalTouchLocation) == buildingVisual)
                {
                    BuildingProperties buildingProps = buildingVisual.GetComponent<BuildingProperties>();
                    _panTouchedBuilding = !Common.Logic.MainBuildingResolver.SolveIfMain(buildingProps.Type) && buildingProps.Type != TypeEnums.BuildingType.Headquarters;
                }
                
                if (_panTouchedBuilding)
                {
                    MoveBuildingTo(buildingVisual, NewInputController.ConvertWorldPosition(gesture.touchLocation));
                    GestureHandler.IsEnabled = false;
                }
            }
        }

        private Vector2 _lastSelectedBuildingValidLocation;

        private void HandleOnPanFinished(InputProcessingWrapper.GestureInfo gesture)
        {
            // Overlap is checked only for the selected building, so dragged placing buildings are
            // not saved here. After an invalid drop the building stays where it was dragged until
            // the selection is cancelled, which moves it back.
            if (IsMoveBuildingValid() && AllowMove && _panTouchedBuilding)
            {
                SaveBuildingMoveResult();
            }
            // These resets run whether or not the move was saved, ready for the next pan.
            GestureHandler.IsEnabled = true;
            _panTouchedBuilding = false;
            _panInProgress = false;
        }


        private void SelectBuilding(Transform visual)
        {
            // Selection is refused while a building is being placed.
            if (AllowSelect && visual != null && visual != CurrentPlacingBuilding && CurrentPlacingBuilding == null)
            {
                if (CurrentSelectedBuilding != null)
                {
                    // Cancelling first returns the previous building to its last valid spot and
                    // removes its highlight before the new one is highlighted.
                    CancelSelectingBuilding();
                }

                CurrentSelectedBuilding = visual;
                // The position at selection time is where the building returns if the move is
                // cancelled.
                _lastSelectedBuildingValidLocation = CurrentSelectedBuilding.transform.position;
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.GeneraButton);
            }
        }

        private void MoveBuildingTo(Transform building, Vector2 destination)
        {
            // Assigning a Vector2 to the position sets z to 0.
            building.gameObject.transform.position = GetNextSnapPosition(building, destination);
        }

        private Vector2 GetNextSnapPosition(Transform building, Vector2 destination)
        {
            BuildingProperties buildingProps = building.GetComponent<BuildingProperties>();

            // SizeX is used for both axes. The lower-left corner is rounded to whole units and the
            // centre rebuilt from it. Size 3 at (5.2, 7.9) gives corner (3.7, 6.4), rounded to (4,
            // 6), centre (5.5, 7.5); size 2 at the same point gives centre (5, 8).
            var buildingSize = buildingProps.BuildingConstantData.SizeX;
            Vector2 corner = destination - new Vector2(buildingSize / 2f, buildingSize / 2f);

            corner.x = Mathf.Round(corner.x);
            corner.y = Mathf.Round(corner.y);

            return corner + new Vector2(buildingSize / 2f, buildingSize / 2f);
        }

        private bool IsMoveBuildingValid()
        {
            // The move is valid only when the selected building has an overlap detector among its
            // children and that detector reports no collision. Without a detector the move is
            // never valid.
            if (CurrentSelectedBuilding != null && CurrentSelectedBuilding.GetComponentInChildren<BuildingOverlapDetector>() != null)
            {
                if (!CurrentSelectedBuilding.GetComponentInChildren<BuildingOverlapDetector>().HasCollision)
                {
                    return true;
                }
            }

            return false;
        }

        private void SaveBuildingMoveResult()
        {
            if (CurrentSelectedBuilding != null)
            {
                // Moves within DEAD_ZONE are ignored. A shift of 0.05 units saves nothing, while a
                // shift of 1 unit does.
                if ((CurrentSelectedBuilding.transform.position - (Vector3)_lastSelectedBuildingValidLocation).magnitude > DEAD_ZONE)
                {
                    // CancelSelectingBuilding is passed as the callback. Because the valid
                    // location is updated first, that cancel leaves the building at its new spot.
                    _lastSelectedBuildingValidLocation = CurrentSelectedBuilding.position;
                    BuildingManager.instance.MoveBuilding(CurrentSelectedBuilding, CancelSelectingBuilding);
                }
            }
        }

        public void ResetBuildingPlacement()
        {
            // Clears the placing building's highlight without moving it.
            CurrentPlacingBuilding = null;
        }


        /// <summary>
        /// Returns the building under the touch position
        /// </summary>
        /// <returns>Transform of the building if touch on building, else null</returns>
        /// <param name="screenPos"> position of the touch on screen </param>
        public Transform BuildingTouched(Vector2 screenPos)
        {
            // The screen point is converted to world space, and the first collider there that is
            // on the building layer wins. That collider's own transform is returned.
            Vector2 pos = NewInputController.ConvertWorldPosition(screenPos);
            Collider2D[] colliders = Physics2D.OverlapPointAll(pos);
            foreach (Collider2D collider in colliders)
            {
                if (BuildingVisualLayer.layer == (collider.gameObject).layer)
                {
                    return collider.transform;
                }
            }
            return null;
        }

        private void ToggleVisualSelectedState(Transform currentVisual, bool state)
        {
            if (currentVisual != null)
            {
                ToggleVisualProperties(currentVisual, "RangeVisual", state);
                ToggleVisualProperties(currentVisual, "Selected", state);

                // Now move the visual in the direction of the camera so it lays in front of the base tile
                Vector3 offset = MainCamera.transform.forward.normalized * VISUAL_OFFSET;
                var graphic = currentVisual.FindChild("Graphic");
                if (graphic != null)
                {
                    graphic.position += state ? -offset : offset;
                }
                var selectedBorders = currentVisual.FindChild("Selected");
                if (selectedBorders != null)
                {
                    selectedBorders.position += state ? -offset : offset;
                }
                var borders = currentVisual.FindChild("Border");
                if (borders != null)
                {
                    borders.position += state ? -offset : offset;
                }

                var underConstruction = currentVisual.FindChild("UnderContructionGraphic");
                if (underConstruction != null)
                {
                    underConstruction.position += state ? -offset : offset;
                    var spriteRenderer = underConstruction.GetComponentInChildren<SpriteRenderer>();

                    if (spriteRenderer != null)
                    {
                        // The under-construction sprite is raised 20 sorting steps while selected
                        // and lowered 20 when deselected.
                        spriteRenderer.sortingOrder += state ? 20 : -20;
                    }
                }

                var unitContainer = currentVisual.FindChild("UnitContainer");
                if (unitContainer != null)
                {
                    unitContainer.position += state ? -offset : offset;
                }

                // Matches the default name Unity gives an instantiated clone.
                var upgradable = currentVisual.FindChild("UpgradableStatus(Clone)");
                if (upgradable != null)
                {
                    upgradable.position += state ? -offset : offset;
                }

                BuildingSelectedEffect be = currentVisual.GetComponentInChildren<BuildingSelectedEffect>();
                if (be != null)
                {
                    be.Display(state);
                }
            }
        }

        /// <summary>
        /// This function toggles the visibility of visuals property
        /// </summary>
        /// <param name="visual">the visual that owns the property</param>
        /// <param name="propertiesName">the property name to activate/deactivate</param>
        /// <param name="state">button clicked flag to diffirentiate positve/negative scenario </param>
        private void ToggleVisualProperties(Transform visual, string propertiesName, bool state)
        {
            if (visual != null)
            {
                Transform properties = visual.FindChild(propertiesName);
                if (properties != null)
                {
                    properties.gameObject.SetActive(state);
                }
            }
        }

        public void CancelSelectingBuilding()
        {
            if (CurrentSelectedBuilding != null)
            {
                // Restores the building to where it was selected or last saved before clearing the
                // selection. Clearing it also removes its highlight and fires the selection event.
                CurrentSelectedBuilding.position = _lastSelectedBuildingValidLocation;
                CurrentSelectedBuilding = null;
            }
        }
    }
}
