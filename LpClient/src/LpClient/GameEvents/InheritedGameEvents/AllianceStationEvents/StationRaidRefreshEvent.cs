/*
 * Requests the raids for a station; the listener answers through CallBack with an array of raid
 * records.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationRaidRefreshEvent : GameEvent
    {
        public AllianceStationCommon StationCommon;
        public Action<AllianceRaidCommon[]> CallBack;

        public StationRaidRefreshEvent(AllianceStationCommon stationCommon, Action<AllianceRaidCommon[]> callBack)
        {
            StationCommon = stationCommon;
            CallBack = callBack;
        }
    }
}
