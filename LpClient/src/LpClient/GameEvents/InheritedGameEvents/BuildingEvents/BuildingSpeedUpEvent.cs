/*
 * Carries a timestamp and a gem count with the building request; unlike Gems, Timestamp keeps a
 * public setter and can change after construction.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingSpeedUpEvent : BuildingManagementEvent
    {
        public BuildingSpeedUpEvent(BuildingCommon common, DateTime timestamp, int gems,
            Action<bool, BuildingCommon> callBack) : base(common, callBack)
        {
            Timestamp = timestamp;
            Gems = gems;
        }

        public DateTime Timestamp { get; set; }
        public int Gems { get; private set; }
    }
}
