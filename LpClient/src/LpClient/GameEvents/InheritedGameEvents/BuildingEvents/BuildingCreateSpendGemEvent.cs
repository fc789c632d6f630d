/*
 * Carries a gem count and a resource cost for creating a building, alongside the building and
 * result callback stored by BuildingManagementEvent; none can be reassigned.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingCreateSpendGemEvent : BuildingManagementEvent
    {
        public BuildingCreateSpendGemEvent(BuildingCommon common, int gems, ResourceGroupCommon cost,
            Action<bool, BuildingCommon> callBack) : base(common, callBack)
        {
            Gems = gems;
            Cost = cost;
        }

        public int Gems { get; private set; }
        public ResourceGroupCommon Cost { get; private set; }
    }
}
