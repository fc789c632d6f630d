/*
 * Uses StationEvent's parameterless constructor, so StationCommon stays null unless it is set.
 * Type, slot and callback are fixed at construction.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationCreateEvent : StationEvent
    {
        public Action<NewGalaxyObjectCommon> CallBack { get; private set; }
        public AllianceStationType StationType { get; private set; }
        public int Slot { get; private set; }

        public StationCreateEvent(AllianceStationType stationType, int slot,
            Action<NewGalaxyObjectCommon> callBack)
        {
            StationType = stationType;
            Slot = slot;
            CallBack = callBack;
        }
    }
}
