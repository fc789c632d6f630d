/*
 * Tutorial step that zooms the main camera to TargetZoom at ZoomSpeed, passing GoToNextStep as the
 * callback rather than advancing at once.
 */
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ZoomCamera : TutorialConstraintStep
    {
        public float TargetZoom;
        public float ZoomSpeed;

        protected override void OnEnable()
        {
            base.OnEnable();

            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.ZoomMainCamera(TargetZoom, ZoomSpeed, GoToNextStep);
        }
    }
}
