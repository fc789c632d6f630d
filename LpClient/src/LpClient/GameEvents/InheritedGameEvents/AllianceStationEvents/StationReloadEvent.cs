/*
 * Carries a station to reload; the listener answers through callBack with a success flag and the
 * station data.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationReloadEvent : GameEvent
    {
        public AllianceStationCommon StationCommon;
        public Action<bool, AllianceStationCommon> callBack;

        public StationReloadEvent(AllianceStationCommon stationCommon,
            Action<bool, AllianceStationCommon> callBack)
        {
            StationCommon = stationCommon;
            this.callBack = callBack;
        }
    }
}
