/*
 * Carries both a gem count and a resource cost for an upgrade, alongside the building and callback
 * that the base constructor stores; none can be reassigned.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingUpgradeUseGemEvent : BuildingManagementEvent
    {
        public BuildingUpgradeUseGemEvent(BuildingCommon common, int gems, ResourceGroupCommon cost,
            Action<bool, BuildingCommon> callBack) : base(common, callBack)
        {
            Gems = gems;
            Cost = cost;
        }

        public int Gems { get; private set; }
        public ResourceGroupCommon Cost { get; private set; }
    }
}
