/*
 * Tutorial step that asks the player to tap a train button on one squad button inside the portal
 * training view. Either the big or the small train button of that squad button counts as the tap.
 * Before waiting for a tap, it checks whether the first portal already has trained fighters. If it
 * does, the step completes at once and goes to UnitsReadyStep instead of the usual next step.
 */
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.ClientLogic;
using LpClient.GameEvents;
using LpClient.ViewState;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class OpenPortalTrainingInViewStep : TUT_TapNGUIElement
    {
        /// <summary>
        /// Branch target used by NextTutorialStep when the portal already has at least one trained
        /// fighter.
        /// </summary>
        public Transform UnitsReadyStep;
        /// <summary>
        /// Its child, named by SpawnPrefabLogic from UnbornNGUITargetName, carries the
        /// ViewSquadButton whose train buttons become the tap targets.
        /// </summary>
        public Transform SquadButtonsContainer;

        /// <summary>
        /// Small train button, hooked as a second tap target. It is only assigned in
        /// FindNGUITarget, so it stays null until that method runs.
        /// </summary>
        private UIWidget _additionalNguiTarget;

        /// <summary>
        /// A count of 1 or more routes to UnitsReadyStep; a count of 0 keeps the normal NextStep.
        /// </summary>
        protected override Transform NextTutorialStep
        {
            get
            {
                if (TrainedFighter > 0)
                {
                    return UnitsReadyStep;
                }
                else
                {
                    return NextStep;
                }
            }
        }

        private BuildingCommon TutorialPortal
        {
            get
            {
                // The first portal returned by the own building manager is treated as the tutorial
                // portal.
                BuildingCommon[] portals = ClientCache.OwnBuildingManager.GetPortals();
                return portals
                    .FirstOrDefault();
            }
        }

        private int TrainedFighter
        {
            get
            {
                return UnitTrainedManager.Instance.GetTrainedUnitsCount(TutorialPortal.Id, UnitType.Fighter);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            HookOntoNguiButton(_additionalNguiTarget);

            // With a fighter already trained, the step completes immediately and NextTutorialStep
            // sends it to UnitsReadyStep.
            if (TrainedFighter > 0)
            {
                GoToNextStep();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UnhookFromNguiButton(_additionalNguiTarget);
        }

        protected override UIWidget FindNGUITarget()
        {
            string spawnObjectName = SpawnPrefabLogic.GetSpawnObjectName(UnbornNGUITargetName);
            Transform squadButton = SquadButtonsContainer.Find(spawnObjectName);
            ViewSquadButton viewSquadButtonLogic = squadButton.GetComponent<ViewSquadButton>();

            // The big train button is the primary target; the small one is kept for the extra
            // hook.
            UIWidget returnWidget = viewSquadButtonLogic.BigTrainButton.GetComponent<UIWidget>();
            _additionalNguiTarget = viewSquadButtonLogic.SmallTrainButton.GetComponent<UIWidget>();
            return returnWidget;
        }
    }
}
