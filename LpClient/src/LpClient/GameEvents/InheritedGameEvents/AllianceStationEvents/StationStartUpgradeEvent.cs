/*
 * Carries an alliance station, held by the StationEvent base, together with a parameterless
 * callback that is set once at construction.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationStartUpgradeEvent : StationEvent
    {
        public StationStartUpgradeEvent(AllianceStationCommon station, Action callBack) : base(station)
        {
            CallBack = callBack;
        }

        public Action CallBack { get; private set; }
    }
}
