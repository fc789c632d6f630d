/*
 * Zooms the main camera to the inspector-set OrthographicSize when the module is enabled;
 * disabling leaves the zoom as it is.
 */
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TutorialModules
{
	public class OrthographicCameraSetupModule : TutorialModule
	{
		public float OrthographicSize;

		public override void EnableModule()
		{
			base.EnableModule();
			SingletonMonoBehaviourSimple<CameraWrapper>.Instance.ZoomMainCamera(OrthographicSize, 0, null);
		}
	}
}
