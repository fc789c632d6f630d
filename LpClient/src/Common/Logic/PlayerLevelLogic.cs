/*
 * Works out a player's progression from configuration tables in Conf.Instance and answers reward
 * and range questions based on levels. CalculateXp adds up per-level XP rewards for buildings and
 * unit upgrades, and ResolveLevel turns that total into a level by scanning ascending thresholds.
 * CheckIfYieldsRewards decides whether an attack pays out from the attack type and a level
 * difference, and asks the shared MapTargetSystemLogic only for lower-level players. The two
 * planet-level methods map a planet level to enum buckets: six ranges of five levels for daily
 * tasks, and finer steps for metrics. No state is kept between calls apart from that one static
 * helper.
 */
using System;
using Assets.UnityPackages.Common.Logic;
using Common;
using UnityEngine;
using Common.Constants;
using Common.Logic;
using Common.Logic.MapCache;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

namespace Common.Logic
{
    public class PlayerLevelLogic : IPlayerLevelLogic
    {
        /// <summary>
        /// One instance is shared by every PlayerLevelLogic, and only CheckIfYieldsRewards uses it.
        /// </summary>
        private static readonly MapTargetSystemLogic MapTargetSystemLogic = new MapTargetSystemLogic();

        public PlayerLevelLogic() { }

        /// <summary>
        /// Sums the XP of every level from 0 up to the current level, inclusive. E.g. level 2 adds
        /// XPReward[0], [1] and [2].
        /// </summary>
        public static int CalculateXp(IBuildingData[] buildings, IUnitUpgradeData[] unitUpgrades)
        {
            var totalXp = 0;

            foreach (var building in buildings)
            {
                // Looked up by the building's integer Type. XPReward needs at least Level + 1
                // entries, or the loop throws IndexOutOfRangeException. A negative level adds
                // nothing.
                var buildingConstant = Conf.Instance.GetBuildingConstant(building.Type);
                for (var j = 0; j <= building.Level; j++)
                {
                    // For example, XPReward {10, 20, 30} with Level 1 adds 10 + 20 = 30.
                    totalXp += buildingConstant.XPReward[j];
                }
            }

            foreach(var unitUpgrade in unitUpgrades)
            {
                var unitConstant = Conf.Instance.GetUnitConstant(unitUpgrade.UnitType);
                // Same cumulative sum as for buildings, but read from UpgradeXPReward. That array
                // needs at least Level + 1 entries.
                for (var j = 0; j <= unitUpgrade.Level; j++)
                {
                    totalXp += unitConstant.UpgradeXPReward[j];
                }
            }

            return totalXp;
        }

        /// <summary>
        /// Threshold 0 is skipped, and the scan stops at the first threshold not reached, so
        /// thresholds must ascend. E.g. thresholds {0,100,300} with 250 XP give level 1.
        /// </summary>
        public int ResolveLevel(int totalXp)
        {
            var level = 0;
            // Index i is the level itself. A threshold array with fewer than two entries always
            // gives level 0, and so does negative XP.
            for (var i = 1; i < Conf.Instance.PlayerConstant.LevelThreshold.Length; i++)
            {
                if (totalXp >= Conf.Instance.PlayerConstant.LevelThreshold[i])
                {
                    level = i;
                }
                else {
                    // Stopping here means a later threshold is never checked, even if the total
                    // would meet it.
                    break;
                }
            }
            return level;
        }

        public bool CheckIfYieldsRewards(AttackType attackType, int levelDifference)
        {
            switch (attackType)
            {
                case AttackType.Player:
                    // Targets at the same or a higher level always give rewards. Lower targets
                    // give rewards only if a target type matches.
                    if (levelDifference >= 0) {
                        // If target player has higher level, yield rewards
                        return true;
                    }
                    // Only negative differences reach this call. A None target type means the
                    // attack gives no rewards.
                    var targetType = MapTargetSystemLogic.GetPlayerTargetType(levelDifference);
                    return targetType != MapTargetType.None;
                // A raid on an alliance's station, as an attack on bots, always gives rewards.
                case AttackType.Alliance:
                case AttackType.Bots:
                    return true;
                // Any other attack type gives no rewards.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Each range includes its upper bound. For example, 5 gives Level1_5, 6 gives Level6_10
        /// and 30 gives Level26_30.
        /// </summary>
        public static DailyTaskPlanetLevelRange SolvePlanetLevelRange(int planetLevel) {

            // Levels of 0 or less fall into the first range. Levels above 30 throw.
            if (planetLevel <= 5) {
                return DailyTaskPlanetLevelRange.Level1_5;
            }

            if (planetLevel <= 10) {
                return DailyTaskPlanetLevelRange.Level6_10;
            }

            if (planetLevel <= 15) {
                return DailyTaskPlanetLevelRange.Level11_15;
            }

            if (planetLevel <= 20) {
                return DailyTaskPlanetLevelRange.Level16_20;
            }
            if (planetLevel <= 25) {
                return DailyTaskPlanetLevelRange.Level21_25;
            }
            
            if (planetLevel <= 30) {
                return DailyTaskPlanetLevelRange.Level26_30;
            }

            // Raised only for levels above 30.
            throw new ArgumentException("No planet level range found for planet level " + planetLevel);
        }

        /// <summary>
        /// Levels 1 to 15 each have their own value, and 16 to 30 are grouped in threes. For
        /// example, 20 gives Planet19To21. Unlike SolvePlanetLevelRange, this method never throws.
        /// </summary>
        public static Metrics.PlanetLevelRangeDimension SolvePlanetLevelRangeDimension(int planetLevel) {

            switch (planetLevel) {
                case 1: return Metrics.PlanetLevelRangeDimension.Planet1;
                case 2: return Metrics.PlanetLevelRangeDimension.Planet2;
                case 3: return Metrics.PlanetLevelRangeDimension.Planet3;
                case 4: return Metrics.PlanetLevelRangeDimension.Planet4;
                case 5: return Metrics.PlanetLevelRangeDimension.Planet5;
                case 6: return Metrics.PlanetLevelRangeDimension.Planet6;
                case 7: return Metrics.PlanetLevelRangeDimension.Planet7;
                case 8: return Metrics.PlanetLevelRangeDimension.Planet8;
                case 9: return Metrics.PlanetLevelRangeDimension.Planet9;
                case 10: return Metrics.PlanetLevelRangeDimension.Planet10;
                case 11: return Metrics.PlanetLevelRangeDimension.Planet11;
                case 12: return Metrics.PlanetLevelRangeDimension.Planet12;
                case 13: return Metrics.PlanetLevelRangeDimension.Planet13;
                case 14: return Metrics.PlanetLevelRangeDimension.Planet14;
                case 15: return Metrics.PlanetLevelRangeDimension.Planet15;
                case 16:
                case 17:
                case 18: return Metrics.PlanetLevelRangeDimension.Planet16To18;
                case 19:
                case 20:
                case 21: return Metrics.PlanetLevelRangeDimension.Planet19To21;
                case 22:
                case 23:
                case 24: return Metrics.PlanetLevelRangeDimension.Planet22To24;
                case 25:
                case 26:
                case 27: return Metrics.PlanetLevelRangeDimension.Planet25To27;
                case 28:
                case 29:
                case 30: return Metrics.PlanetLevelRangeDimension.Planet28To30;
                // Any level outside 1..30 maps to Planet1.
                default: return Metrics.PlanetLevelRangeDimension.Planet1;
            }
        }
    }
}
