/*
 * While enabled, keeps the map camera bound around the own alliance object using the build-mode
 * zoom, spring and width limits; disabling releases the bound.
 */
using Common.Constants;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TutorialModules
{
	public class MapBoundToOwnAlliance : TutorialModule
	{
		public override void EnableModule()
		{
			base.EnableModule();

			BoundPlayerToAlliance();
		}

		public override void DisableModule()
		{
			base.DisableModule();

			UnboundPlayerFromAlliance();
		}

		private void BoundPlayerToAlliance()
		{
			// The own alliance object must exist when the module is enabled; the bound's centre is
			// taken from its position at that moment.
			var allianceObject = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceObject;
			SingletonMonoBehaviourSimple<CameraWrapper>.Instance.BoundCamera(allianceObject.transform.position,
				Conf.Instance.ZoomConstant.MapBuildModeMaxZoom,
				Conf.Instance.ZoomConstant.MapBuildModeMaxSpring,
				Conf.Instance.ZoomConstant.MapBuildModeBoundWidth);
		}

		private void UnboundPlayerFromAlliance()
		{
			SingletonMonoBehaviourSimple<CameraWrapper>.Instance.UnboundCamera();
		}
	}
}
