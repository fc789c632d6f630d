/*
 * Carries a station and a callback; the listener is expected to answer with the heal data for that
 * station's buildings.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationBuildingHealRefreshEvent : GameEvent
    {
        public AllianceStationCommon StationCommon;
        public Action<StationBuildingHealDataCommon[]> CallBack;

        public StationBuildingHealRefreshEvent(AllianceStationCommon stationCommon,
            Action<StationBuildingHealDataCommon[]> callBack)
        {
            StationCommon = stationCommon;
            CallBack = callBack;
        }
    }
}
