/*
 * Carries the station to activate, passed to the StationEvent base.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationActivateEvent : StationEvent
    {
        public StationActivateEvent(AllianceStationCommon stationCommon) : base(stationCommon)
        {
        }
    }
}
