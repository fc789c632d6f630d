/*
 * Variant of the overseer-only selection rule that takes its target from the
 * MapSecondOverseerTargetTutorialModule on the same object and treats only the own player's object
 * as home.
 */
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;

namespace LpClient.Tutorial.TutorialModules
{
	public class SecondOverseerTutorialAllowOnlyOverseer : CreatePlayerTutorialAllowOnlyOverseerTarget
	{
		protected override CommonData.GalaxyPositionData TargetGalaxyPosition
		{
			get
			{
				return GetComponent<MapSecondOverseerTargetTutorialModule>().BotsGalaxyPositionData;
			}
		}

		protected override void HandleCurrentSelectedGalaxyObjectChangeEvent(CurrentSelectedGalaxyObjectChangedEvent e)
		{
			if (e.HasSelectedObject && !IsTargetObject(MapTouchHandler.Instance.CurrentSelectedObject))
			{
				// Compares target ids with the own player, so other players' objects get the
				// wrong-target popup rather than the home one.
				if (MapTouchHandler.Instance.CurrentSelectedObject.Data.TargetId == ClientCache.OwnPlayer.Id)
				{
					HandleHomeSelected();
				}
				else
				{
					HandleWrongTargetViewOnClick();
				}

				MapTouchHandler.Instance.CancelSelecting();
			}
		}
	}
}
