/*
 * Tutorial step that walks the player through training units at the first portal, using the
 * spawned unit train panel. The target and the buttons to disable come from that panel, and taps
 * on the target do not advance the step by themselves. Instead a coroutine polls each frame until
 * the portal's queue holds UnitToTrain units, then advances. With ForceInstantComplete it instead
 * points the arrow at the speed-up button and waits until that many Hangar units are trained.
 * Dismissing the gem-spend dialog early brings the arrow back to the speed-up button.
 */
using System.Collections;
using System.Linq;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.ClientLogic;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.UIRevamped.UiSpawner;
using LpClient.UIRevamped.UnitTrain;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TrainUnitStep : TUT_TapNGUIElement
    {
        [Header("Train Unit Settings")]
        public int UnitToTrain;

        public bool ForceInstantComplete;
        public GameObject UnitTrainContainerPrefab;

        private UIButton _speedUpButton;

        /// <summary>
        /// Called from the base OnEnable before the button searches, so the container, exceptions
        /// and extra disabled buttons set here take effect in the same enable. The fighter train
        /// and speed-up buttons stay usable while the rest of the panel content is disabled, and
        /// the background and close buttons are added to the disabled list.
        /// </summary>
        protected override UIWidget FindNGUITarget()
        {
            string unitTrainContainerName = SpawnPrefabLogic.GetSpawnObjectName(UnitTrainContainerPrefab.name);

            var unitTrainContainer = SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot.transform.Find(unitTrainContainerName);

            if (unitTrainContainer != null)
            {
                UnitTrainDisplayer unitTrainDisplayer = unitTrainContainer.GetComponent<UnitTrainDisplayer>();

                _speedUpButton = unitTrainDisplayer.TutorialSpeedupButton;

                ContainerOfButtonsToDisable = unitTrainDisplayer.TutorialContentContainer;
                ExceptionInDisablingContainer.Add(unitTrainDisplayer.TutorialTrainButtonFighter);
                ExceptionInDisablingContainer.Add(unitTrainDisplayer.TutorialSpeedupButton);

                AdditionalNGUIButtonsToDisable.Add(unitTrainDisplayer.TutorialBackgroundDisableOnClickButton);
                AdditionalNGUIButtonsToDisable.Add(unitTrainDisplayer.TutorialPanelCloseButton.GetComponent<UIButton>());

                return unitTrainDisplayer.TutorialTrainButtonIconFighter;
            }
            // Thrown when the spawned container is not found under the UI root, since the step
            // would have nothing to point at.
            throw new System.InvalidOperationException("Cannot find unit train container. Check if the container has been spawn properly");
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            StartCoroutine(WaitUntilQueueIsRegistered());

            Events.AddListener<SpendGemDisplayerDismissedEvent>(HandleSpendGemDisplayerDismissedEvent);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Events.RemoveListener<SpendGemDisplayerDismissedEvent>(HandleSpendGemDisplayerDismissedEvent);
        }

        /// <summary>
        /// Autoplay taps the target four times, each after the 2 s delay, about 8 s in total; the
        /// base autoplay is not called.
        /// </summary>
        protected override void HandleAutoplay()
        {
            UIButton uiButton = NGUITarget.GetComponent<UIButton>();
            if (uiButton != null)
            {
                StartCoroutine(FinishTrainingFighter(uiButton));
            }
        }


        private IEnumerator FinishTrainingFighter(UIButton uiButton)
        {
            int tapLeft = 4;
            while (tapLeft > 0)
            {
                yield return new WaitForSeconds(TutorialAutoplayConstant.AutoplayStepDelay);
                tapLeft--;
                uiButton.SendMessage("OnClick");
                
            }
        }

        /// <summary>
        /// Left empty so tapping the target never advances the step; progress depends on the
        /// training queue instead.
        /// </summary>
        protected override void HandleNGUIOnClick()
        {
        }

        /// <summary>
        /// First portal from the own building manager, looked up again on each access.
        /// </summary>
        private BuildingCommon TutorialPortal
        {
            get
            {
                BuildingCommon[] portals = ClientCache.OwnBuildingManager.GetPortals();
                return portals.FirstOrDefault();
            }
        }

        private IEnumerator WaitUntilQueueIsRegistered()
        {
            // Polls once per frame until the portal's filling amount reaches UnitToTrain; with
            // UnitToTrain 4 it continues on the first frame the queue reports 4 or more.
            while (UnitTrainedManager.Instance.GetFillingAmount(TutorialPortal.Id) < UnitToTrain)
            {
                yield return null;
            }

            if (ForceInstantComplete)
            {
                StartCoroutine(WaitUntilAllTroopsAreTrained());


                // Tapping the speed-up button hides the arrow;
                // HandleSpendGemDisplayerDismissedEvent shows it again if training is still short.
                _speedUpButton.onClick.Add(new EventDelegate(() => { SetTutorialArrowOnTarget(null); }));
                // The arrow offset is sized from NGUITarget's height, not the speed-up button's.
                SetTutorialArrowOnTarget(_speedUpButton.transform);
            }
            else
            {
                GoToNextStep();
            }

        }

        private IEnumerator WaitUntilAllTroopsAreTrained()
        {
            while (UnitTrainedManager.Instance.GetTrainedUnitsCount(TutorialPortal.Id, UnitType.Hangar) < UnitToTrain)
            {
                yield return null;
            }
            GoToNextStep();
        }

        /// <summary>
        /// Re-points the arrow only while fewer than UnitToTrain Hangar units are trained;
        /// otherwise nothing happens.
        /// </summary>
        private void HandleSpendGemDisplayerDismissedEvent(SpendGemDisplayerDismissedEvent e)
        {
            if (UnitTrainedManager.Instance.GetTrainedUnitsCount(TutorialPortal.Id, UnitType.Hangar) < UnitToTrain)
            {
                SetTutorialArrowOnTarget(_speedUpButton.transform);

            }
        }
    }
}
