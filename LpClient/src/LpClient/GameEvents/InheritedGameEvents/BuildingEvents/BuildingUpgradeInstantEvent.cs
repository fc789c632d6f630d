/*
 * Carries a timestamp and a gem count with the building request; both are read-only here, whereas
 * BuildingSpeedUpEvent leaves its Timestamp settable.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingUpgradeInstantEvent : BuildingManagementEvent
    {
        public BuildingUpgradeInstantEvent(BuildingCommon common, DateTime timeStamp, int gems,
            Action<bool, BuildingCommon> callBack) : base(common, callBack)
        {
            TimeStamp = timeStamp;
            Gems = gems;
        }

        public DateTime TimeStamp { get; private set; }
        public int Gems { get; private set; }
    }
}
