/*
 * Limits map selection to the overseer position found by the MapBrowseForSecondOverseer on the
 * same object. Any other selection is cancelled after a popup: player-type objects get the home
 * popup and everything else gets the wrong-target popup.
 */
using Common.Enum;
using CommonData;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents.InheritedGameEvents;

namespace LpClient.Tutorial.TutorialModules
{
	public class CreatePlayerTutorialAllowOnlyOverseerTarget : TutorialAllowOnlyCertainTarget
	{
		protected override GalaxyPositionData TargetGalaxyPosition
		{
			// Reads the sibling module on every access, so it sees that module's position as soon
			// as its coroutine sets it.
			get { return GetComponent<MapBrowseForSecondOverseer>().BotsGalaxyPositionData; }
		}

		protected override PopupType WrongTargetSelectedPopupType
		{
			get { return PopupType.WrongTargetInsteadOfOverseer; }
		}

		protected override PopupType HomeSelectedPopupType
		{
			get { return PopupType.HomeInsteadOfOverseer; }
		}

		protected override void HandleCurrentSelectedGalaxyObjectChangeEvent(CurrentSelectedGalaxyObjectChangedEvent e)
		{
			if (e.HasSelectedObject && !IsTargetObject(MapTouchHandler.Instance.CurrentSelectedObject))
			{
				// Any player-type object counts as home here, not only the own player's.
				if (MapTouchHandler.Instance.CurrentSelectedObject.Data.Type == (byte) GalaxyObjectType.Player)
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

		/// <summary>
		/// Matches by cluster, area and slot, using the slot-based comparison in the base class.
		/// </summary>
		protected virtual bool IsTargetObject(GalaxyObject galaxyObject)
		{
			return IsTargetObject(galaxyObject.Data.ClusterId, (int) galaxyObject.Data.AreaIndex,
				(int) galaxyObject.Data.SlotIndex);
		}
	}
}
