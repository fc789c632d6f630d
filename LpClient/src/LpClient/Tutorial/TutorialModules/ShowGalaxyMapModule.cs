/*
 * While enabled, gives the galaxy map loader a custom zoom limit and hides the name and level of
 * the initial tutorial player's map object. Disabling passes null to both loader settings but does
 * not bring the name and level back.
 */
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TutorialModules
{
	public class ShowGalaxyMapModule : TutorialModule
	{
		public int CustomMapZoomLimit = 1000;

		public override void EnableModule()
		{
			base.EnableModule();
			SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.InitMaxZoomLevel(CustomMapZoomLimit);
			SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance
				.InitZoomResolutionForSmallObjectsStoppingPoint(CustomMapZoomLimit);

			// Looks up the slot that TutorialLogic set up; InitialAreaId only holds the right area
			// after SetPlayerWhileInBotsAlliance has run, and a missing object is simply skipped.
			var initialPlayerView =
				MapManager.Instance.ObjectRepository.GetMapObject(TutorialLogic.InitialClusterId,
					(int) TutorialLogic.InitialAreaId, (int) TutorialLogic.InitialSlotId);

			if (initialPlayerView != null)
			{
				initialPlayerView.DisableNameAndLevel();
			}
		}

		public override void DisableModule()
		{
			base.DisableModule();
			SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.InitMaxZoomLevel(null);
			SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance
				.InitZoomResolutionForSmallObjectsStoppingPoint(null);
		}
	}
}
