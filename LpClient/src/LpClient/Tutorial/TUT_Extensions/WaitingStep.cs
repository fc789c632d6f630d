/*
 * Tutorial step that blocks building placement, waits WaitTime seconds and then advances.
 * WaitForSeconds runs on scaled game time, and OnDisable lifts the placement block.
 */
using System.Collections;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class WaitingStep : TutorialConstraintStep
    {
        public float WaitTime;

        protected override void OnEnable()
        {
            base.OnEnable();
            ToggleBuildingPlacementPermission(false);

            StartCoroutine(Wait());
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            ToggleBuildingPlacementPermission(true);
        }

        private IEnumerator Wait()
        {
            yield return new WaitForSeconds(WaitTime);
            GoToNextStep();
        }
    }
}
