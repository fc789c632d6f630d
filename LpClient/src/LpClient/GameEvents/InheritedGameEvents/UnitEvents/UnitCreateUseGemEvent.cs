/*
 * Carries a unit with both a gem count and a resource cost, all read-only, and stores the bool
 * callback in the field inherited from BarrackUnitManagementEvent.
 */
using CommonData.EntityCommons;
namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitCreateUseGemEvent : BarrackUnitManagementEvent
    {
        public UnitCreateUseGemEvent(UnitCommon unit, int gems, ResourceGroupCommon cost,
            System.Action<bool> callBack)
        {
            Unit = unit;
            CallBack = callBack;
            Gems = gems;
            Cost = cost;
        }

        public UnitCommon Unit { get; private set; }
        public int Gems { get; private set; }
        public ResourceGroupCommon Cost { get; private set; }
    }
}
