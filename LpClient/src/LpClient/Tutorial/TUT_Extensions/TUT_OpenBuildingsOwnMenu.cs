/*
 * Tap step that guides the player to select a building of TargetBuildingType and then tap its
 * world-space menu button. On enable, a coroutine waits for building visuals, finds the target's
 * transform, data and "Selected" child, and listens for selection changes. HandleTarget switches
 * between two modes. While the target is not selected, the arrow follows the building and the
 * button is disabled. Once it is selected, the arrow points at the button, which is enabled and
 * wired to the click handler. Autoplay selects the building itself after two seconds.
 */
using System.Collections;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.NewInputSystem.SceneHandlers;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_OpenBuildingsOwnMenu : TUT_TapNonNGUIElement
    {
        [Header("Target Building")]
        public BuildingType TargetBuildingType;

        /// <summary>
        /// "Selected" child of the target building, looked up by name.
        /// </summary>
        private Transform _targetBuildingSelectedGraphics;
        private Transform _targetBuildingTransform;
        private BuildingCommon _targetBuildingCommon;

        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(WaitTillBuildingsAreThere());
        }

        private IEnumerator WaitTillBuildingsAreThere()
        {
            // Found by name, so the container must exist when the coroutine starts.
            GameObject buildingVisualContainer = GameObject.Find("_BuildingVisualContainer");
            // Polls once per frame until at least one building visual exists.
            while (buildingVisualContainer.transform.childCount == 0)
            {
                yield return null;
            }
            yield return null; // Wait one more frame for duplicate buildings to be removed and assure only one target is found
            // Any building placement in progress is cancelled before the search.
            PlayerOwnManagementHandler.instance.CancelPlacingBuilding();
            // Cleared so that the null checks below reflect this search rather than an earlier
            // enable.
            _targetBuildingCommon = null;
            _targetBuildingTransform = null;
            for (int i = 0; i < buildingVisualContainer.transform.childCount; i++)
            {
                Transform buildingTransform = buildingVisualContainer.transform.GetChild(i);
                BuildingCommon buildingCommon = buildingTransform.GetComponent<BuildingProperties>().BuildingCommon;

                // Non-matching buildings are skipped; if several match, the last one wins.
                if (buildingCommon.Type != (int)TargetBuildingType)
                {
                    continue;
                }

                _targetBuildingTransform = buildingTransform;
                _targetBuildingCommon = buildingCommon;
                _targetBuildingSelectedGraphics = _targetBuildingTransform.Find("Selected");
            }

            if (_targetBuildingCommon == null)
            {
                throw new System.InvalidOperationException("TargetBuildingCommon must not be null");
            }

            if (_targetBuildingTransform == null)
            {
                throw new System.InvalidOperationException("TargetBuildingTransform must not be null");
            }

            if (_targetBuildingSelectedGraphics == null)
            {
                throw new System.InvalidOperationException("TargetBuildingGraphics must not be null");
            }

            // Subscribed only after all three references are found. The direct call with no event
            // then sets the initial arrow and button state.
            Events.AddListener<CurrentSelectedBuildingChangedEvent>(HandleTarget);
            HandleTarget();
        }

        protected override void HandleAutoplay()
        {
            StartCoroutine(SelectBuilding());
        }

        private IEnumerator SelectBuilding()
        {
            // Waits two seconds, then makes the target the current selection before running base
            // autoplay.
            yield return new WaitForSeconds(2);
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = _targetBuildingTransform;
            base.HandleAutoplay();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Mirrors the listener added at the end of the coroutine.
            Events.RemoveListener<CurrentSelectedBuildingChangedEvent>(HandleTarget);
        }

        private void HandleTarget(CurrentSelectedBuildingChangedEvent e = null)
        {
            // Compared by transform reference against the target found in the coroutine.
            if (BuildingManagementHandler.Instance.CurrentSelectedBuilding != _targetBuildingTransform)
            {
                TutorialArrow.GetComponent<UIBuildingFollowing>().Offset = ArrowOffset;
                TutorialArrow.GetComponent<UIBuildingFollowing>().SetTarget(_targetBuildingTransform.transform);

                // Removing the click handler means a tap on the button does not advance while the
                // target is unselected.
                _nonNGUITargetButton.onClick.RemoveListener(HandleNonNGUIOnClick);
                TutorialManager.WorldSpaceUIButtonsDisable(_nonNGUITargetButton);
            }
            else
            {
                TutorialArrow.GetComponent<UIBuildingFollowing>().Offset = Vector3.zero;
                TutorialArrow.GetComponent<UIBuildingFollowing>().SetTarget(NonNGUITarget.transform);

                TutorialManager.WorldSpaceUIButtonsEnable(_nonNGUITargetButton);
                // Remove then add keeps exactly one registration when HandleTarget runs repeatedly
                // while the target stays selected.
                _nonNGUITargetButton.onClick.RemoveListener(HandleNonNGUIOnClick);
                _nonNGUITargetButton.onClick.AddListener(HandleNonNGUIOnClick);
            }
        }
    }
}
