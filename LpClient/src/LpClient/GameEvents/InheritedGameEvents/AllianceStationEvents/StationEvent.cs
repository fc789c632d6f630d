/*
 * Base for station events, with two constructors: one that stores the station and a parameterless
 * one that leaves StationCommon null until it is assigned.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationEvent: NetworkHandlingGenericEvent
    {
        public AllianceStationCommon StationCommon { get; set; }

        public StationEvent(AllianceStationCommon stationCommon)
        {
            StationCommon = stationCommon;
        }

        public StationEvent()
        {
        }
    }
}
