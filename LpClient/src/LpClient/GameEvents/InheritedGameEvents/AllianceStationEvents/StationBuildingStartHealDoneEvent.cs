/*
 * Adds nothing to StationBuildingEvent; it differs only by type for dispatch.
 */
namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationBuildingStartHealDoneEvent : StationBuildingEvent
    {
    }
}
