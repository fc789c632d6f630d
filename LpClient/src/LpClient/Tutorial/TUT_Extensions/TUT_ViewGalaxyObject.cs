/*
 * Tutorial step that guides the player to select a specific galaxy object on the map and then tap
 * a world-space button. Subclasses supply the object's coordinates through TargetPositionData.
 * HandleTarget looks the object up: while another object is selected, it disables the button and
 * points the arrow at the target object. Once the selection is at the target coordinates, it
 * enables the button and moves the arrow onto it. Update reruns this whenever the object is
 * missing or its id or coordinates stop matching.
 */
using System.Collections;
using CommonData;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Tutorial.TutorialModules;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ViewGalaxyObject : TUT_TapNonNGUIElement
    {
        private NewGalaxyObjectCommon _targetGalaxyObjectData;
        private GalaxyObject _targetGalaxyObject;
        private GalaxyPositionData _targetGalaxyObjectPosition;

        protected override void HandleAutoplay()
        {
            StartCoroutine(SelectGalaxyObject());
        }

        /// <summary>
        /// Autoplay first waits 2 s and selects the target object, then calls the base autoplay,
        /// which waits another 2 s before invoking the button, about 4 s in all.
        /// </summary>
        private IEnumerator SelectGalaxyObject()
        {
            yield return new WaitForSeconds(TutorialAutoplayConstant.AutoplayStepDelay);
            GalaxyObject targetGalaxyObject = GetTargetGalaxyObject();
            MapTouchHandler.Instance.Select(targetGalaxyObject.transform);

            base.HandleAutoplay();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            Events.AddListener<CurrentSelectedGalaxyObjectChangedEvent>(HandleTarget);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Events.RemoveListener<CurrentSelectedGalaxyObjectChangedEvent>(HandleTarget);
        }

        private void HandleTarget(CurrentSelectedGalaxyObjectChangedEvent e)
        {
            _targetGalaxyObject = GetTargetGalaxyObject();
            if (_targetGalaxyObject != null)
            {
                // Snapshot of the object's common data; Update compares its TargetId with the live
                // one to notice when another entity occupies the slot.
                _targetGalaxyObjectData = _targetGalaxyObject.Data.NewGalaxyObjectCommon.MakeDeepCopy();

                if (MapTouchHandler.Instance.CurrentSelectedObjectPosition.IsSameCoordinate(_targetGalaxyObjectPosition) == false)
                {
                    // While the selection is elsewhere, the tap listener is removed and the button
                    // disabled, so only selecting the target lets the player progress.
                    _nonNGUITargetButton.onClick.RemoveListener(HandleNonNGUIOnClick);

                    TutorialManager.WorldSpaceUIButtonsDisable(_nonNGUITargetButton);
                    TutorialArrow.GetComponent<UIBuildingFollowing>().SetTarget(_targetGalaxyObject.transform);
                }
                else
                {
                    TutorialManager.WorldSpaceUIButtonsEnable(_nonNGUITargetButton);
                    // Removing before adding keeps exactly one listener, since HandleTarget can
                    // run many times while the target stays selected.
                    _nonNGUITargetButton.onClick.RemoveListener(HandleNonNGUIOnClick);
                    _nonNGUITargetButton.onClick.AddListener(HandleNonNGUIOnClick);

                    TutorialArrow.GetComponent<UIBuildingFollowing>().SetTargetWithFrameDelay(NonNGUITarget.transform);
                }
                TutorialArrow.SetActive(true);
            }
            else
            {
                TutorialArrow.SetActive(false);
            }
        }

        private void Update()
        {
            // With no target or snapshot yet, the lookup is retried every frame; otherwise it is
            // redone only when the TargetId or any coordinate differs from what was captured.
            if (_targetGalaxyObject != null && _targetGalaxyObjectData != null)
            {
                if (_targetGalaxyObject.Data.TargetId != _targetGalaxyObjectData.TargetId  ||
                _targetGalaxyObject.Data.ClusterId != _targetGalaxyObjectPosition.ClusterId ||
                _targetGalaxyObject.Data.AreaIndex != _targetGalaxyObjectPosition.AreaId ||
                _targetGalaxyObject.Data.SlotIndex != _targetGalaxyObjectPosition.Slot)
                {
                    // HandleTarget ignores its event argument, so null is passed.
                    HandleTarget(null);
                }
            }
            else
            {
                HandleTarget(null);
            }
        }

        /// <summary>
        /// Also stores the requested coordinates in _targetGalaxyObjectPosition, which HandleTarget
        /// and Update compare against; callers treat a null result as no object at that position.
        /// </summary>
        private GalaxyObject GetTargetGalaxyObject()
        {
            _targetGalaxyObjectPosition = TargetPositionData;
            GalaxyObject galaxyObject = MapManager.Instance.ObjectRepository.GetMapObject(_targetGalaxyObjectPosition.ClusterId,
                                                                        _targetGalaxyObjectPosition.AreaId,
                                                                        _targetGalaxyObjectPosition.Slot);
            return galaxyObject;
        }


        /// <summary>
        /// Default target: the bots' position held by MapBrowseForSecondOverseer on the tutorial
        /// manager.
        /// </summary>
        protected virtual GalaxyPositionData TargetPositionData
        {
            get { return TutorialManager.GetComponent<MapBrowseForSecondOverseer>().BotsGalaxyPositionData; }
        }
    }
}
