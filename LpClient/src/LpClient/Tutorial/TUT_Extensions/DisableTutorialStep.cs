/*
 * Step that advances and stops the whole tutorial as soon as it is enabled, without calling
 * base.OnEnable.
 */
using LpClient.Tutorial.TUT_Extensions;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class DisableTutorialStep : TutorialConstraintStep
    {
        protected override void OnEnable()
        {
            GoToNextStep();
        }

        public override void GoToNextStep()
        {
            base.GoToNextStep();
            TutorialManager.StopTutorial();
        }
    }
}
