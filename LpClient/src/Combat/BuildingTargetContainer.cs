/*
 * Pairs a building's id with the unit shoot target aimed at it; both are fixed at construction.
 */
using System;

namespace Combat
{
    public class BuildingTargetContainer : TargetContainer
    {
        public BuildingTargetContainer(Guid buildingId, UnitShootTarget unitShootTarget)
            : base(buildingId)
        {
            UnitShootTarget = unitShootTarget;
        }

        public UnitShootTarget UnitShootTarget { get; private set; }
    }
}
