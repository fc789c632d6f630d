/*
 * Adds a building's approximate radius, the mean of its half width and half height, to an attack
 * range: size 4 by 4 with range 3 gives 5.
 */
using CommonData;
using Common.MathUtils.FixedPointMath;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

namespace Combat
{
    public static class AttackBuildingLogic
    {
        public static FInt GetRangeWithBuildingRadius(FInt range, FVector innerSize)
        {
            var buildingRadius = (innerSize.x / 2 + innerSize.y / 2) / 2;

            var unitRange = range + buildingRadius;

            return unitRange;
        }
    }
}
