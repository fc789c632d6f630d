/*
 * Carries the same type, timestamp, level and gem count as UnitInstantUpgradeEvent, but every
 * property here is read-only after construction; the callback still goes to the inherited field.
 */
using CommonData.TypeEnums;
using System;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitUpgradeSpeedupEvent : BarrackUnitManagementEvent
    {
        public UnitUpgradeSpeedupEvent(UnitType type, DateTime timestamp, int level, int gems, System.Action<bool> callBack)
        {
            Type = type;
            CallBack = callBack;
            Timestamp = timestamp;
            Level = level;
            Gems = gems;
        }

        public UnitType Type { get; private set; }
        public int Level { get; private set; }
        public DateTime Timestamp { get; private set; }
        public int Gems { get; private set; }
    }
}
