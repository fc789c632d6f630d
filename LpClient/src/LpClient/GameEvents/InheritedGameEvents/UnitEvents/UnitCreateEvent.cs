/*
 * Carries the unit to create and its credit cost; Cost keeps a public setter while Unit is fixed,
 * and the callback goes to the inherited field.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitCreateEvent : BarrackUnitManagementEvent
    {
        public UnitCreateEvent(UnitCommon unit, ResourceGroupCommon creditCost, System.Action<bool> callBack)
        {
            Unit = unit;
            Cost = creditCost;
            CallBack = callBack;
        }

        public UnitCommon Unit { get; private set; }
        public ResourceGroupCommon Cost { get; set; }
    }
}
