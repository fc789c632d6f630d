/*
 * Translates between game enums. Loot ship and reward types map to currencies through two static
 * dictionaries. Building types map to icons or currencies through switch statements. Forward
 * lookups index the dictionary by key. Reverse lookups scan the values and return the first
 * matching key. Unmapped inputs throw a plain Exception, except Convert, which falls back to the
 * Credit icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Localization;
using CommonData.TypeEnums;

namespace LpClient.Utility
{
    /// <summary>
    /// This class manages mappings between enum types and provides tools for converting one enum to another.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// Each currency appears once, which keeps the reverse lookup in ToLootShipType
        /// unambiguous.
        /// </summary>
        private static readonly Dictionary<LootShipType, CurrencyType> LootShipToCurrencyMap = new Dictionary<LootShipType, CurrencyType>
        {
            {LootShipType.CreditLootShip, CurrencyType.Credits},
            {LootShipType.AlloyLootShip, CurrencyType.Alloy},
            {LootShipType.PlasticLootShip, CurrencyType.Plastic},
            {LootShipType.ExoLootShip, CurrencyType.Exo},
        };

        /// <summary>
        /// Also one currency per reward. TimerSkips and Gem exist only here, so they convert to
        /// rewards but not to loot ships.
        /// </summary>
        private static readonly Dictionary<RewardType, CurrencyType> RewardToCurrencyMap = new Dictionary<RewardType, CurrencyType>
        {
            {RewardType.Credit, CurrencyType.Credits},
            {RewardType.Alloy, CurrencyType.Alloy},
            {RewardType.Plastic, CurrencyType.Plastic},
            {RewardType.Exo, CurrencyType.Exo},
            {RewardType.TimerSkip, CurrencyType.TimerSkips},
            {RewardType.Gem, CurrencyType.Gem},
        };

        /// <summary>
        /// Convert BuildingType to LineIconType. Used for Building Produce outputs.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static LineIconType Convert(BuildingType type)
        {
            // Only producer buildings are listed. The collector buildings that
            // BuildingToCurrencyType accepts are not.
            switch (type)
            {
                case BuildingType.CreditProducer1:
                case BuildingType.CreditProducer2:
                    return LineIconType.Credit;

                case BuildingType.AlloyDrill1:
                case BuildingType.AlloyDrill2:
                    return LineIconType.Alloy;

                case BuildingType.PlasticRefinery1:
                case BuildingType.PlasticRefinery2:
                    return LineIconType.Plastic;

                case BuildingType.ExoChamber1:
                case BuildingType.ExoChamber2:
                    return LineIconType.Exo;

                // Every other building, collectors included, gets the Credit icon, so callers
                // can't tell an unmapped type from a real credit producer.
                default:
                    return LineIconType.Credit;
            }
        }

        /// <summary>
        /// Converts Building Type to Currency Type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static CurrencyType BuildingToCurrencyType(BuildingType type)
        {
            switch (type)
            {
                case BuildingType.CreditProducer1:
                case BuildingType.CreditProducer2:
                case BuildingType.CreditCollector:
                    return CurrencyType.Credits;

                case BuildingType.AlloyDrill1:
                case BuildingType.AlloyDrill2:
                case BuildingType.AlloyCollector:
                    return CurrencyType.Alloy;

                case BuildingType.PlasticRefinery1:
                case BuildingType.PlasticRefinery2:
                case BuildingType.PlasticCollector:
                    return CurrencyType.Plastic;

                case BuildingType.ExoChamber1:
                case BuildingType.ExoChamber2:
                case BuildingType.ExoCollector:
                    return CurrencyType.Exo;

                // Unlike Convert, an unmapped building is an error here rather than a fallback.
                default:
                    throw new Exception($"Can't convert {type} to CurrencyType");
            }
        }

        /// <summary>
        /// Uses the LootShipToCurrencyMap for quick conversions.
        /// </summary>
        /// <param name="lootShipType"></param>
        /// <returns></returns>
        public static CurrencyType ToCurrencyType(this LootShipType lootShipType)
        {
            // Checking first turns a missing key into the descriptive message below instead of a
            // KeyNotFoundException.
            if (LootShipToCurrencyMap.ContainsKey(lootShipType))
            {
                return LootShipToCurrencyMap[lootShipType];
            }

            throw new Exception($"Can't convert {lootShipType} to CurrencyType");
        }

        /// <summary>
        /// Uses the LootShipToCurrencyMap for quick conversions. This method is O(n).
        /// </summary>
        /// <param name="lootShipType"></param>
        /// <returns></returns>
        public static LootShipType ToLootShipType(this CurrencyType lootShipType)
        {
            // ContainsValue has already proved a match exists, so FirstOrDefault never falls back
            // to a default pair. Example: CurrencyType.Alloy gives AlloyLootShip, and
            // CurrencyType.Gem throws.
            if (LootShipToCurrencyMap.ContainsValue(lootShipType))
            {
                return LootShipToCurrencyMap.FirstOrDefault(pair => pair.Value == lootShipType).Key;
            }

            throw new Exception($"Can't convert {lootShipType} to LootShipType");
        }

        /// <summary>
        /// Uses the RewardToCurrencyMap for quick conversions.
        /// </summary>
        /// <param name="RewardType"></param>
        /// <returns></returns>
        public static CurrencyType ToCurrencyType(this RewardType RewardType)
        {
            // Example: RewardType.TimerSkip gives CurrencyType.TimerSkips.
            if (RewardToCurrencyMap.ContainsKey(RewardType))
            {
                return RewardToCurrencyMap[RewardType];
            }

            throw new Exception($"Can't convert {RewardType} to CurrencyType");
        }

        /// <summary>
        /// Uses the RewardToCurrencyMap for quick conversions. This method is O(n).
        /// </summary>
        /// <param name="RewardType"></param>
        /// <returns></returns>
        public static RewardType ToRewardType(this CurrencyType RewardType)
        {
            // The parameter named RewardType is a CurrencyType, and inside the lambda the name
            // means that parameter, not the enum. Example: CurrencyType.TimerSkips gives
            // RewardType.TimerSkip.
            if (RewardToCurrencyMap.ContainsValue(RewardType))
            {
                return RewardToCurrencyMap.FirstOrDefault(pair => pair.Value == RewardType).Key;
            }

            throw new Exception($"Can't convert {RewardType} to RewardType");
        }
    }
}
