/*
 * Passes the building and callback to the BuildingManagementEvent base. IsRelic and IsAlmostOver
 * are snapshots taken at construction and are not recomputed.
 */
using System;
using CommonData.EntityCommons;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationBuildingMoveEvent : BuildingManagementEvent
    {
        public bool IsRelic { get; private set; }
        public bool IsAlmostOver { get; private set; }

        public StationBuildingMoveEvent(BuildingCommon common, bool isRelic, bool isAlmostOver,
            Action<bool, BuildingCommon> callBack) : base(common, callBack)
        {
            IsRelic = isRelic;
            IsAlmostOver = isAlmostOver;
        }
    }
}
