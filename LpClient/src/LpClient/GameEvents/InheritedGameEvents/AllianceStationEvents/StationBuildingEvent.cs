/*
 * Built through StationEvent's parameterless constructor, so StationCommon and the building field
 * are assigned after construction.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationBuildingEvent: StationEvent
    {
        public BuildingCommon StationBuildingCommon ;
    }
}
