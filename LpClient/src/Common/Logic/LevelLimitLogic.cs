/*
 * Level lookups. One finds how many quantity limits a count has reached. Others find the first
 * planet level whose capacity allows a resource, mapping reward types to loot-ship types first.
 * Non-resource rewards are unlocked from level 0.
 */
using System;
using Common.Constants;
using CommonData.TypeEnums;

namespace Common.Logic
{
    public class LevelLimitLogic
    {
        /// <summary>
        /// Returns the index of the first limit above the quantity. Example: limits [1,3,5] with
        /// quantity 3 return 2. A quantity at or above every limit returns the array length, and an
        /// empty array returns 0.
        /// </summary>
        public static int GetLevelRequired(int currentQuantity, int[] quantityLevelLimit)
        {
            int levelIndex = 0;
            for (; levelIndex < quantityLevelLimit.Length; levelIndex++)
            {
                if (quantityLevelLimit[levelIndex] > currentQuantity)
                {
                    return levelIndex;
                }
            }

            return levelIndex;
        }

        public static int SolveResourceUnlockLevel(RewardType rewardType)
        {
            switch (rewardType)
            {
                case RewardType.Credits:
                    return SolveResourceUnlockLevel(LootShipType.CreditShip);
                case RewardType.Plastic:
                    return SolveResourceUnlockLevel(LootShipType.PlasticShip);
                case RewardType.Alloy:
                    return SolveResourceUnlockLevel(LootShipType.AlloyShip);
                case RewardType.Exo:
                    return SolveResourceUnlockLevel(LootShipType.ExoShip);
                // These reward types are not tied to planet capacity, so they count as unlocked at
                // level 0.
                case RewardType.Gems:
                case RewardType.Experience:
                case RewardType.Chest:
                case RewardType.Relic:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException(rewardType.ToString(), rewardType, null);
            }
        }

        /// <summary>
        /// Scans planet levels in order and returns the first index whose capacity for the matching
        /// resource is positive. If no level has capacity, or the ship type has no branch here, it
        /// throws.
        /// </summary>
        public static int SolveResourceUnlockLevel(LootShipType lootShipType)
        {
            PlanetConstant level = Conf.Instance.PlanetConstant;
            for (int index = 0; index < level.ResourceCapacity.Length; index++)
            {
                ResourceGroupConstant capacity = level.ResourceCapacity[index];
                if (lootShipType == LootShipType.CreditShip)
                {
                    if (capacity.Credit > 0)
                    {
                        return index;
                    }
                }
                else if (lootShipType == LootShipType.PlasticShip)
                {
                    if (capacity.Plastic > 0)
                    {
                        return index;
                    }
                }
                else if (lootShipType == LootShipType.AlloyShip)
                {
                    if (capacity.Alloy > 0)
                    {
                        return index;
                    }
                }
                else if (lootShipType == LootShipType.ExoShip)
                {
                    if (capacity.Exo > 0)
                    {
                        return index;
                    }
                }
            }

            throw new Exception("Could not solve unlock level for " + lootShipType);
        }
    }
}
