/*
 * Hides the graphics, name and level of alliance map objects in the own player's area by hooking
 * the alliance shape's update. Enabling then updates the own alliance object, because the hook
 * only acts on updates that complete after it is attached.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GameEvents;
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TutorialModules
{
	public class TutorialAllianceGraphicsOverrideModule : TutorialGalaxyObjectGraphicsOverrideModule
	{
		protected override GalaxyObjectShape ObjectShape
		{
			get
			{
				return SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance.GetShapeShifter(
					GalaxyObjectType.Alliance);
			}
		}

		public override void EnableModule()
		{
			base.EnableModule();
			MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceObject.UpdateCustom();
		}

		protected override void Override(GalaxyObject view)
		{
			// Matches on cluster and area only, so every alliance view in the own player's area is
			// hidden, not just the own alliance.
			if (view.Data.ClusterId == ClientCache.OwnPlayer.ClusterId &&
			    view.Data.AreaIndex == ClientCache.OwnPlayer.AreaId)
			{
				view.DisableGraphics();
				view.DisableNameAndLevel();
			}
		}
	}
}
