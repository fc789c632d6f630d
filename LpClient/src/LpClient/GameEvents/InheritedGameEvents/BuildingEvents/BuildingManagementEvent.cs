/*
 * Base for building requests that go through network handling; it stores the building concerned
 * and a callback taking a flag and a building, and both are read-only after construction.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingManagementEvent : NetworkHandlingEvent
    {
        public BuildingManagementEvent(BuildingCommon common, Action<bool, BuildingCommon> callBack)
        {
            BuildingCommon = common;
            CallBack = callBack;
        }

        public BuildingCommon BuildingCommon { get; private set; }
        public Action<bool, BuildingCommon> CallBack { get; private set; }
    }
}
