/*
 * Tutorial step that removes the camera's bounds and advances to the next step within the same
 * OnEnable call.
 */
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TUT_Extensions
{
	public class TUT_UnboundCamera : TutorialConstraintStep
	{
		protected override void OnEnable()
		{
            base.OnEnable();
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.UnboundCamera();

			GoToNextStep();
		}
	}
}
