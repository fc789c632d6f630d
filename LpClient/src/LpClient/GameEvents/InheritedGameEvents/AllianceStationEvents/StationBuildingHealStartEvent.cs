/*
 * Only the cost is set by the constructor; StationCommon and StationBuildingCommon must be
 * assigned afterward.
 */
namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationBuildingHealStartEvent : StationBuildingEvent
    {
        public int AllianceCreditCost { get; private set; }

        public StationBuildingHealStartEvent(int allianceCreditCost)
        {
            AllianceCreditCost = allianceCreditCost;
        }
    }
}
