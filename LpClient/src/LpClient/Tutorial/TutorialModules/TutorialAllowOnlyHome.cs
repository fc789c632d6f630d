/*
 * Limits selection on the galaxy map, during a tutorial step, to the player's own home slot. The
 * target position is rebuilt from the cached own player's cluster, area and slot each time it is
 * read. When a selection change reports a selected object that is not that target, the
 * wrong-target handling runs and the selection is then cancelled.
 */
using CommonData;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;

namespace LpClient.Tutorial.TutorialModules
{
    public class TutorialAllowOnlyHome : TutorialAllowOnlyCertainTarget
    {
        protected override GalaxyPositionData TargetGalaxyPosition
        {
            get
            {
                return new GalaxyPositionData
                {
                    ClusterId = ClientCache.OwnPlayer.ClusterId,
                    AreaId = ClientCache.OwnPlayer.AreaId,
                    Slot = ClientCache.OwnPlayer.GalaxySlotNumber
                };
            }
        }

        protected override Common.Enum.PopupType WrongTargetSelectedPopupType
        {
            get { return Common.Enum.PopupType.WrongTargetInsteadOfHome; }
        }

        protected override Common.Enum.PopupType HomeSelectedPopupType
        {
            get { return Common.Enum.PopupType.HomeInsteadOfOverseer; }
        }

        protected override void HandleCurrentSelectedGalaxyObjectChangeEvent(CurrentSelectedGalaxyObjectChangedEvent e)
        {
            // Deselection events pass through untouched. The test uses the touch handler's current
            // object rather than the event's data.
            if (e.HasSelectedObject && !IsTargetObject(MapTouchHandler.Instance.CurrentSelectedObject))
            {
                HandleWrongTargetViewOnClick();
                MapTouchHandler.Instance.CancelSelecting();
            }
        }

        protected virtual bool IsTargetObject(GalaxyObject galaxyObject)
        {
            // Area and slot indices are cast to int to match the base-class check that takes
            // cluster, area and slot.
            return IsTargetObject(galaxyObject.Data.ClusterId, (int) galaxyObject.Data.AreaIndex, (int) galaxyObject.Data.SlotIndex);
        }
    }
}
