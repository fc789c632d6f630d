/*
 * Adds the resource cost of an upgrade to the building and callback held by
 * BuildingManagementEvent; all of them are read-only once constructed.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingUpgradeConfirmEvent : BuildingManagementEvent
    {
        public BuildingUpgradeConfirmEvent(BuildingCommon common, ResourceGroupCommon cost,
            Action<bool, BuildingCommon> callBack) : base(common, callBack)
        {
            Cost = cost;
        }

        public ResourceGroupCommon Cost { get; private set; }
    }
}
