/*
 * Pairs a building and its result callback, both held by BuildingManagementEvent, with the
 * resource cost of creating it.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingCreateConfirmEvent : BuildingManagementEvent
    {
        public BuildingCreateConfirmEvent(ResourceGroupCommon cost, BuildingCommon common, Action<bool, BuildingCommon> callBack)
            : base(common, callBack)
        {
            Cost = cost;
        }

        public ResourceGroupCommon Cost { get; private set; }
    }
}
