/*
 * Limits selection to slot 253 in the own player's area. Selecting the own player's object shows
 * the home popup, and any other non-target object shows the wrong-bots-lab popup; both are
 * followed by cancelling the selection.
 */
using Common.Enum;
using CommonData;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;

namespace LpClient.Tutorial.TutorialModules
{
	public class TutorialAllowOnlyCompletedBotsLab : TutorialAllowOnlyCertainTarget
	{
		protected override GalaxyPositionData TargetGalaxyPosition
		{
			get
			{
				// Built fresh on every read from the current own player, so it follows the player
				// after the cached record is replaced.
				return new GalaxyPositionData
				{
					ClusterId = ClientCache.OwnPlayer.ClusterId,
					AreaId = ClientCache.OwnPlayer.AreaId,
					Slot = 253
				};
			}
		}

		protected override PopupType WrongTargetSelectedPopupType
		{
			get { return PopupType.WrongTargetInsteadOfBotsLab; }
		}

		protected override PopupType HomeSelectedPopupType
		{
			get { return PopupType.HomeInsteadOfOverseer; }
		}

		protected override void HandleCurrentSelectedGalaxyObjectChangeEvent(CurrentSelectedGalaxyObjectChangedEvent e)
		{
			if (e.HasSelectedObject && !IsTargetObject(MapTouchHandler.Instance.CurrentSelectedObject))
			{
				// Home needs both the player type and the own player's id; another player's object
				// falls through to the wrong-target popup.
				bool proceedToLabPanel =
					MapTouchHandler.Instance.CurrentSelectedObject.Data.Type == (byte) GalaxyObjectType.Player
					&& MapTouchHandler.Instance.CurrentSelectedObject.Data.TargetId ==
					ClientCache.OwnPlayer.Id;

				if (proceedToLabPanel)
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
		/// Uses the same cluster, area and slot match as the overseer variant, through the
		/// slot-based comparison in the base class.
		/// </summary>
		protected virtual bool IsTargetObject(GalaxyObject galaxyObject)
		{
			return IsTargetObject(galaxyObject.Data.ClusterId, (int) galaxyObject.Data.AreaIndex,
				(int) galaxyObject.Data.SlotIndex);
		}
	}
}
