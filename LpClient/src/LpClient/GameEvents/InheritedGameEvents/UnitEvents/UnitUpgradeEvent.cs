/*
 * Carries the unit type, level and resource cost of an upgrade, all read-only after construction,
 * and places the bool callback in the inherited CallBack field.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitUpgradeEvent : BarrackUnitManagementEvent
    {
        public UnitUpgradeEvent(UnitType type, int level, ResourceGroupCommon cost, System.Action<bool> callBack)
        {
            Type = type;
            Level = level;
            Cost = cost;
            CallBack = callBack;
        }

        public UnitType Type { get; private set; }
        public int Level { get; private set; }
        public ResourceGroupCommon Cost { get; private set; }
    }
}
