/*
 * Adds the id of the alliance station used for the boost to the building and result callback that
 * the base stores.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingAllianceSpeedUpEvent : BuildingManagementEvent
    {
        public BuildingAllianceSpeedUpEvent(BuildingCommon common, Action<bool, BuildingCommon> callBack, Guid stationId)
            : base(common, callBack)
        {
            BoostStationId = stationId;
        }

        public Guid BoostStationId { get; private set; }
    }
}
