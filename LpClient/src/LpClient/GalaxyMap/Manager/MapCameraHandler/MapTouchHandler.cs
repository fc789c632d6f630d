/*
 * Tracks which galaxy-map object is selected and turns taps on the map into selection changes.
 * While the component is enabled, taps from the gesture wrapper go to
 * HandleOnTapRecognizedAndFinished. That handler uses TouchedObject to find a collider on
 * GalaxyObjectLayer, then calls Select, calls CancelSelecting, or fires a slot-tapped event. Every
 * selection change runs through the CurrentSelected setter. The setter caches the selected
 * object's cluster/area/slot position, shows or hides alliance slots in build mode, and fires a
 * selection-changed event. The class also switches which of the two gesture input handlers is
 * active.
 */
using CommonData;
using LpClient.Audio;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using InheritedGameEvents = LpClient.GameEvents.InheritedGameEvents;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.Utility.Generic;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;
using GalaxyObject = LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObject;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class MapTouchHandler : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and never cleared here. If more than one instance wakes, the last one wins.
        /// </summary>
        public static MapTouchHandler Instance;

        private Transform _currentSelected;

        private DynamicTransitionModule _dynamicTransitionZoomModule;

        public Transform CurrentSelected
        {
            get { return _currentSelected; }
            private set
            {
                _currentSelected = value;

                // Reads CurrentSelectedObject, which looks at the field assigned just above, so
                // that assignment must come first. A transform without a GalaxyObject component
                // gives a null position.
                CurrentSelectedObjectPosition = CurrentSelectedObject == null
                    ? null
                    : new GalaxyPositionData
                      {
                          ClusterId = CurrentSelectedObject.Data.ClusterId,
                          AreaId = CurrentSelectedObject.Data.AreaIndex,
                          Slot = CurrentSelectedObject.Data.SlotIndex
                      };
                

                // In build mode, a new selection shows the potential slots for that object, and
                // clearing the selection hides all slots.
                if (MapAllianceBuildModeManager.Instance.IsInBuildMode)
                {
                    Objects.Alliance.AllianceSlotManager slotManager = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager;

                    if (_currentSelected != null)
                    {
                        slotManager.ToggleDisplayPotentialSlot(true, CurrentSelectedObject);
                    }
                    else
                    {
                        slotManager.ToggleAllSlots(false);
                    }
                }

                // Fires on every assignment, including when the same transform is assigned again.
                Events.Fire(new InheritedGameEvents.CurrentSelectedGalaxyObjectChangedEvent
                {
                    HasSelectedObject = _currentSelected != null
                });
            }
        }


        public GalaxyObject CurrentSelectedObject
        {
            // Calls GetComponent on each access, so repeated reads in one method repeat the
            // lookup.
            get { return CurrentSelected == null ? null : CurrentSelected.GetComponent<GalaxyObject>(); }
        }

        public GalaxyPositionData CurrentSelectedObjectPosition { get; private set; }

        public GestureProcessingWrapper GestureProcessingWrapper
        {
            get { return GestureProcessingWrapper.Instance; }
        }

        /// <summary>
        /// The only layer whose colliders TouchedObject reports.
        /// </summary>
        public UnityLayer GalaxyObjectLayer;

        public bool PanTouched { get; set; }

        public bool PanInProgress { get; set; }
        public CameraGestureInputHandler MapGestureInputHandler;
        public CameraGestureInputHandler OverviewGestureInputHandler;

        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            GestureProcessingWrapper.OnTapRecognizedAndFinished += HandleOnTapRecognizedAndFinished;
        }

        private void OnDisable()
        {
            GestureProcessingWrapper.OnTapRecognizedAndFinished -= HandleOnTapRecognizedAndFinished;
        }

        /// <summary>
        /// By default, the camera handler of the normal map is the active one. At the transition to the overview, it is replaced by the corresponding overview handler after the zoom is completed.
        /// The reasons for this are two-fold: Firstly, this way we avoid locking the frame when transiting to overview, which is the most noticable of the transits, since it's a big part of the gfx being replaced.
        /// Secondly, the initial activation frame of the toggled overview handler's touch input would be locking up from initialization if both were active at the time.
        /// </summary>
        public void ToggleOverviewCameraHandler(bool isOverviewMode)
        {
            // After this call exactly one of the two handlers is active.
            MapGestureInputHandler.gameObject.SetActive(!isOverviewMode);
            OverviewGestureInputHandler.gameObject.SetActive(isOverviewMode);
        }

        public void Select(Transform visual)
        {
            if (visual == null)
            {
                return;
            }

            //When we are in buildmode and the visual to select is not part of our alliance, then abort
            if (MapAllianceBuildModeManager.Instance.IsInBuildMode
                && !visual.GetComponent<GalaxyObject>().Data.IsPartOfOwnAlliance //when i select one of my own buildings, the visual is my alliance building
            )
            {
                return;
            }

            // Cancelling first refreshes the old object's button canvas. In build mode it also
            // puts the old object back in its slot. If CancelSelecting returns early, the old
            // transform is simply overwritten below.
            if (CurrentSelected != null)
            {
                CancelSelecting();
            }

            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.GeneraButton);
            

            CurrentSelected = visual;

            if (CurrentSelectedObject != null)
            {
                // The canvas removed here is restored by RefreshButtonCanvas in CancelSelecting.
                CurrentSelectedObject.RemoveButtonCanvas();
            }

            if (CurrentSelected != null)
            {
                // This position is where CancelSelecting moves the object back to in build mode.
                MapAllianceBuildModeManager.Instance.LastSelectedBuildingValidLocation = CurrentSelected.transform.position;
            }
        }

        /// <summary>
        /// Cancels the current selection and selects the given transform
        /// </summary>
        /// <param name="targetTransform"></param>
        public void ReSelect(Transform targetTransform)
        {
            // Passing null only clears the selection, because Select ignores null.
            CancelSelecting();
            Select(targetTransform);
        }

        public void CancelSelecting()
        {
            // With nothing selected there is nothing to restore and no cancel event fires.
            if (CurrentSelected == null)
            {
                return;
            }


            if (MapAllianceBuildModeManager.Instance.IsInBuildMode)
            {
                GalaxyObject selectedGalaxyObject = CurrentSelectedObject;
                // For foreign objects, alliance suns and overflow relics in build mode, the method
                // returns early. The selection stays set, the canvas is not refreshed and no
                // cancel event fires.
                if (!selectedGalaxyObject.Data.IsPartOfOwnAlliance
                    || selectedGalaxyObject.Data.IsAllianceSun
                    || selectedGalaxyObject.Data.IsOverflowRelic)
                {
                    return;
                }

                Objects.Alliance.OrbitSlot selectedCurrentSlot =
                    MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager
                        .GetSlotAt(selectedGalaxyObject.Data.SlotIndex);
                // Marks the object's recorded slot as occupied again.
                selectedCurrentSlot.OccupyingObject = selectedGalaxyObject;
                //bounce back to the last valid location
                CurrentSelectedObject.ToggleHighlightActive(false);

                // Moves the object back to the position saved when it was selected.
                CurrentSelected.position = MapAllianceBuildModeManager.Instance.LastSelectedBuildingValidLocation;

            }

            CurrentSelectedObject.RefreshButtonCanvas();

            // The setter fires the selection-changed event before the cancellation event below.
            CurrentSelected = null;
            Events.Fire(new GalaxyObjectSelectionCancelled());
        }

        public Transform TouchedObject(Vector2 screenPos)
        {
            // Converts the screen position to world space so it can be tested against 2D
            // colliders.
            Vector2 pos = NewInputController.ConvertWorldPosition(screenPos);


            Collider2D[] pointTouch = Physics2D.OverlapPointAll(pos);

            foreach (Collider2D obj in pointTouch)
            {
                // Returns the first match in the array from OverlapPointAll, or null when no
                // collider on the layer is under the point.
                if (GalaxyObjectLayer.layer == obj.gameObject.layer)
                {
                    return obj.transform;
                }
            }

            return null;
        }

        private void HandleOnTapRecognizedAndFinished(GestureInfo gesture)
        {
            // While the build-mode manager holds an object being placed, taps are ignored
            // entirely.
            if (MapAllianceBuildModeManager.Instance != null && MapAllianceBuildModeManager.Instance.CurrentPlacing != null)
            {
                return;
            }

            Transform hit = TouchedObject(gesture.touchLocation);

            GalaxyObject newSelectionObject = null;
            Objects.Alliance.OrbitSlot newSelectionObjectSlot = null;

            if (hit != null)
            {
                newSelectionObject = hit.GetComponent<GalaxyObject>();
                newSelectionObjectSlot = hit.GetComponent<Objects.Alliance.OrbitSlot>();
            }

            // A hit on a GalaxyObject selects it, though Select may still refuse it in build mode.
            // Tapping empty space or any other collider on the layer cancels the current
            // selection.
            if (newSelectionObject != null)
            {
                Select(hit);
            }
            else if (CurrentSelected != null)
            {
                CancelSelecting();
            }

            // Checked separately from selection, so a hit carrying both components selects the
            // object and also fires this event.
            if (newSelectionObjectSlot != null)
            {
                Events.Fire(new MapAllianceSlotTappedEvent
                            {
                                TargetSlot = newSelectionObjectSlot
                            });
            }
        }
    }
}
