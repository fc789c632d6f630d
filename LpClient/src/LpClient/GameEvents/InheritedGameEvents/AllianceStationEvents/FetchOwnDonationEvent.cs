/*
 * Requests the local donation to a station; the listener answers through CallBack with the
 * contribution. StationId and CallBack can both be reassigned after construction.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class FetchOwnDonationEvent: GameEvent
    {
        public Guid StationId { get; set; }
        public Action<ContributionCommon> CallBack;

        public FetchOwnDonationEvent(Guid stationId, Action<ContributionCommon> callBack)
        {
            StationId = stationId;
            CallBack = callBack;
        }
    }
}
