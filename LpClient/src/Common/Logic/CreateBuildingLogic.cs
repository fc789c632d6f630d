/*
 * Prices a new building from configuration, then checks or deducts that price against a player's
 * four resource balances. GetCost takes the first UpgradeCost entry for the building type,
 * whatever the building's Level. ReducePlayerResources subtracts without checking, so a balance
 * can go below zero unless CheckIfEnoughResources passed first.
 */
using Common.Configurations;
using Common.Constants;
using Common.Logic.MapCache;
using Common.MathUtils;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;

using CommonData.TypeEnums;
using System;

namespace Common.Logic
{
    public class CreateBuildingLogic
    {
        public CreateBuildingLogic()
        {
        }

        /// <summary>
        /// Returns the cost that was just deducted.
        /// </summary>
        public static ResourceGroupConstant ReducePlayerResources(IPlayerData playerData, IBuildingData buildingData)
        {
            var cost = GetCost(buildingData);

            // Reduce player resource
            ReducePlayerResources(playerData, cost);

            return cost;
        }

        // Subtract resources
        public static void ReducePlayerResources(IPlayerData playerData, IResourceGroup cost)
        {
            playerData.Credit -= cost.Credit;
            playerData.Plastic -= cost.Plastic;
            playerData.Alloy -= cost.Alloy;
            playerData.Exo -= cost.Exo;
        }

        public static bool CheckIfEnoughResources(IPlayerData playerCommon, int type)
        {
            // The int type is narrowed to a byte before being read as a BuildingType.
            return CheckIfEnoughResources(playerCommon, GetCost((byte) type));
        }

        public static bool CheckIfEnoughResources(IPlayerData player, IResourceGroup cost)
        {
            // A balance exactly equal to the cost passes; the first resource that falls short
            // returns false.
            if ((player.Credit - cost.Credit) < 0) return false;
            if ((player.Plastic - cost.Plastic) < 0) return false;
            if ((player.Alloy - cost.Alloy) < 0) return false;
            if ((player.Exo - cost.Exo) < 0) return false;

            return true;
        }

        private static ResourceGroupConstant GetCost(IBuildingData buildingData)
        {
            return GetCost(buildingData.Type);
        }

        private static ResourceGroupConstant GetCost(byte type)
        {
            // Index 0 of UpgradeCost serves as the construction price for every new building of
            // this type.
            return Conf.Instance.GetBuildingConstant((BuildingType) type).UpgradeCost[0];
        }
    }
}
