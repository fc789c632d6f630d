/*
 * Carries a unit type, timestamp, level and gem count; Type and Timestamp keep public setters
 * while Level and Gems are fixed after construction, and the callback goes to the inherited field.
 */
using System;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitInstantUpgradeEvent : BarrackUnitManagementEvent
    {
        public UnitInstantUpgradeEvent(UnitType type, DateTime timestamp, int level, int gems, System.Action<bool> callBack)
        {
            Type = type;
            CallBack = callBack;
            Timestamp = timestamp;
            Level = level;
            Gems = gems;
        }

        public UnitType Type { get; set; }
        public DateTime Timestamp { get; set; }
        public int Level { get; private set; }
        public int Gems { get; private set; }
    }
}
