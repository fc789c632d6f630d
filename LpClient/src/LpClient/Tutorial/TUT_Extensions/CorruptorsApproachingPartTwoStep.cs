/*
 * Second corruptor sequence. With building selection blocked, it moves the first part's corruptors
 * along this step's own settings. It then updates the player for leaving the bots alliance,
 * advances the step and switches to the galaxy map.
 */
using System.Collections;
using LpClient.GameState;
using LpClient.GUI.GalaxyMap;
using LpClient.GUI;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class CorruptorsApproachingPartTwoStep : TutorialConstraintStep
    {
        public float Duration;
        public CorruptorSettings[] CorruptorsSettings;
        public CorruptorsApproachingPartOneStep PartOne;
        public GalaxyMapButton GalaxyMapButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            ToggleBuildingSelectionPermission(false);
            StartCoroutine(DoStep());
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ToggleBuildingSelectionPermission(true);

            GalaxyMapButton.Enable();
        }

        private IEnumerator DoStep()
        {
            // Requires PartOne to have finished, since PartOne sets its Corruptors array only
            // then.
            yield return StartCoroutine(PartOne.MoveCorruptors(PartOne.Corruptors, CorruptorsSettings, Duration));
            TutorialLogic.SetPlayerAfterLeavingBotsAlliance();
            GoToNextStep();
            GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
        }
    }
}
