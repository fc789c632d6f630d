/*
 * Carries a raid array. Raids is settable, so listeners may replace it.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationRaidRefreshedEvent: GameEvent
    {
        public AllianceRaidCommon[] Raids { get; set; }

        public StationRaidRefreshedEvent(AllianceRaidCommon[] raids)
        {
            Raids = raids;
        }
    }
}
