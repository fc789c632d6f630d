/*
 * Requests building health states for a station and answers through CallBack. IsDefender is fixed
 * at construction, like the other members, and is passed to the listener alongside the station.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationBuildingHealthStateRefreshEvent : NetworkHandlingGenericEvent
    {
        public AllianceStationCommon StationCommon { get; private set; }

        public bool IsDefender { get; private set; }

        public Action<BuildingHealthStateCommon[]> CallBack { get; private set; }

        public StationBuildingHealthStateRefreshEvent(AllianceStationCommon s, bool isDefender,
            Action<BuildingHealthStateCommon[]> callBack)
        {
            StationCommon = s;
            IsDefender = isDefender;
            CallBack = callBack;
        }
    }
}
