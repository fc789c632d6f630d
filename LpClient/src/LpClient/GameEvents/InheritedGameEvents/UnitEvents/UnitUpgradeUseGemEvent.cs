/*
 * Carries the unit type, level, gem count and resource cost for an upgrade, all read-only, so it
 * holds both gems and resources where UnitUpgradeEvent holds only a cost; the callback goes to the
 * inherited field.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitUpgradeUseGemEvent : BarrackUnitManagementEvent
    {
        public UnitUpgradeUseGemEvent(UnitType type, int level, int gems, ResourceGroupCommon cost, System.Action<bool> callBack)
        {
            Type = type;
            Level = level;
            Gems = gems;
            Cost = cost;
            CallBack = callBack;
        }

        public UnitType Type { get; private set; }
        public int Gems { get; private set; }
        public int Level { get; private set; }
        public ResourceGroupCommon Cost { get; private set; }
    }
}
