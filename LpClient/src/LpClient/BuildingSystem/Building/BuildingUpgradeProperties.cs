/*
 * Serializable upgrade data for one tier, with its resource cost and time cost.
 */
using System;
using Common.Constants;

namespace LpClient.BuildingSystem.Building
{
    [Serializable]
    public class BuildingUpgradeProperties
    {
        public int Tier;
        public ResourceGroupConstant ResourceCost;
        public float TimeCost;
    }
}
