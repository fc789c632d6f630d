/*
 * Tap step on an NGUI confirm-upgrade button. The tap hides the arrow and removes the Sini
 * character. After one second, a coroutine finds the building of TargetBuildingType under
 * "_BuildingVisualContainer". It waits every frame while that building IsUpgrading, then dismisses
 * the spend-gem popup and advances.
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
    public class TUT_ConfirmUpgrade : TUT_TapNGUIElement
    {
        [Header("Target Building Info")]
        public BuildingType TargetBuildingType;

        protected override void HandleNGUIOnClick()
        {
            TutorialArrow.gameObject.SetActive(false);
            Sini.Instance.DestroyCurrentCharacter();
            StartCoroutine(WaitForBuildingToFinish());
        }

        private IEnumerator WaitForBuildingToFinish(float initialWaitSecond = 1)
        {
            // The default is 1 second before the container is searched.
            yield return new WaitForSeconds(initialWaitSecond);
            GameObject buildingVisualContainer = GameObject.Find("_BuildingVisualContainer");
            BuildingCommon targetBuildingCommon = null;
            // Each child must have a BuildingProperties component; with several matches, the last
            // one is kept.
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
                // Without a matching building the coroutine stops here and the step does not
                // advance.
                throw new System.InvalidOperationException("Could not find target building of type " + TargetBuildingType);
            }

            // Polls once per frame until the upgrade finishes.
            while (targetBuildingCommon.IsUpgrading)
            {
                yield return null;
            }

            SpendGemDisplayer.DismissActivePopup();
            GoToNextStep();
        }
    }
}
