/*
 * Tap step on a world-space confirm-build control. The click hides the arrow and removes the Sini
 * character, and can mark the checkpoint right away. After one second, a coroutine looks for a
 * building of TargetBuildingType under "_BuildingVisualContainer". It waits every frame until that
 * building is no longer upgrading, then dismisses the spend-gem popup and advances.
 */
using System.Collections;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.Tutorial.PopupSystem;
using LpClient.UIRevamped;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ConfirmBuild : TUT_TapNonNGUIElement
    {
        [Header("Target Building Info")]
        public BuildingType TargetBuildingType;

        /// <summary>
        /// When true, HandleCheckpoint(null) runs at the click instead of waiting for the building
        /// to finish.
        /// </summary>
        public bool MarkCheckpointBeforeBuildingIsCompleted;

        protected override void HandleNonNGUIOnClick()
        {
            TutorialArrow.gameObject.SetActive(false);
            Sini.Instance.DestroyCurrentCharacter();
            if (MarkCheckpointBeforeBuildingIsCompleted)
            {
                HandleCheckpoint(null);
            }

            StartCoroutine(WaitForBuildingToFinish());
        }

        private IEnumerator WaitForBuildingToFinish(float initialWaitSecond = 1)
        {
            // The default is 1 second before the container is searched.
            yield return new WaitForSeconds(initialWaitSecond);
            GameObject buildingVisualContainer = GameObject.Find("_BuildingVisualContainer");
            BuildingCommon targetBuildingCommon = null;
            // Assumes each child carries a BuildingProperties component; when several children
            // match, the last one is kept.
            for (int i = 0; i < buildingVisualContainer.transform.childCount; i++)
            {
                BuildingCommon buildingCommon = buildingVisualContainer.transform.GetChild(i).GetComponent<BuildingProperties>().BuildingCommon;
                if (buildingCommon.Type == (int)TargetBuildingType)
                {
                    targetBuildingCommon = buildingCommon;
                }
            }

            if (targetBuildingCommon == null)
            {
                // Thrown inside the coroutine, so GoToNextStep is never reached.
                throw new System.InvalidOperationException("Can't find the specified building for the step");
            }

            // IsUpgrading marks construction in progress; it is polled once per frame.
            while (targetBuildingCommon.IsUpgrading)
            {
                yield return null;
            }

            SpendGemDisplayer.DismissActivePopup();
            GoToNextStep();
        }
    }
}
