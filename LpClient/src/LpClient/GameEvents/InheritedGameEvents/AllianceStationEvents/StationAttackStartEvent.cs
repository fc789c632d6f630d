/*
 * Has no constructor; all members are filled by initializer. CallBack receives a success flag and
 * the attack start data.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationAttackStartEvent : GameEvent
    {
        public AllianceStationCommon StationCommon { get; set; }
        public AllianceRaidCommon RaidCommon { get; set; }
        public Action<bool, AllianceAttackStartCommon> CallBack { get; set; }
    }
}
