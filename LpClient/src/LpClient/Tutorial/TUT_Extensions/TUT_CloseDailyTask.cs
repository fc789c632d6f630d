/*
 * Constraint step that checks DailyTaskContainer's activeSelf every frame and advances once it
 * becomes false. If the container is already inactive, the step advances on the coroutine's first
 * run.
 */
using System.Collections;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_CloseDailyTask : TutorialConstraintStep
    {
        public GameObject DailyTaskContainer;

        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(WaitTillDailyTaskContainerIsClosed());
        }

        private IEnumerator WaitTillDailyTaskContainerIsClosed()
        {
            while (DailyTaskContainer.activeSelf)
            {
                yield return null;
            }

            GoToNextStep();
        }
    }
}
