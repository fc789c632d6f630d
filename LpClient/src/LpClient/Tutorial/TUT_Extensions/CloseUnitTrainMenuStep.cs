/*
 * Tutorial tap step whose target is the close button of the spawned unit training panel.
 */
using LpClient.ClientLogic;
using LpClient.UIRevamped.UiSpawner;
using LpClient.UIRevamped.UnitTrain;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class CloseUnitTrainMenuStep : TUT_TapNGUIElement
    {
        [Header("Train Unit Settings")]
        public GameObject UnitTrainContainerPrefab;

        protected override UIWidget FindNGUITarget()
        {
            var spawnObjectName = SpawnPrefabLogic.GetSpawnObjectName(UnitTrainContainerPrefab.name);

            var containerObject = SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot.transform.Find(spawnObjectName);
            if (containerObject != null)
            {
                UnitTrainDisplayer uiTrainUnitController = containerObject.GetComponent<UnitTrainDisplayer>();

                // Before returning the target, fills the base step's disable settings. The panel's
                // tutorial content is disabled except for the speed-up button, and the background
                // click button is disabled as well.
                ContainerOfButtonsToDisable = uiTrainUnitController.TutorialContentContainer;
                ExceptionInDisablingContainer.Add(uiTrainUnitController.TutorialSpeedupButton);
                AdditionalNGUIButtonsToDisable.Add(uiTrainUnitController.TutorialBackgroundDisableOnClickButton);

                return uiTrainUnitController.TutorialPanelCloseButton;
            }
            else
            {
                // Throws when the panel is not under the UI root, so the panel must be spawned
                // before this step runs.
                throw new System.InvalidOperationException(
                 "Cannot find unit train container. Check if the container has been spawn properly");
            }
        }
    }
}
