/*
 * Fills a building info panel with stat lines for the building currently selected for management,
 * each time the panel is enabled. DisplayProperties looks up the building's shared data, its
 * constants and its localized texts. It works out base values plus boon and alliance station
 * bonuses, adds the info lines that suit the building type, and sets the title, icon and
 * descriptions. The DisplayProperty overloads turn numbers into text and all end in one overload
 * that builds the list entry. The static helpers for boon bonus, defence station boost, station
 * level and DPS read the client cache, including the selected player and the selected galaxy
 * object's alliance.
 */
using System;
using System.Collections.Generic;
using Common.Constants;
using Common.Localization;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using Common.Logic;
using Combat;

using CommonData.TypeEnums;
using LpClient.UIRevamped.BuildingInfo;
using UnityEngine;

namespace LpClient.UIRevamped.BuildingInfo
{
    using Combat;
    using Alliance;
    using GameEvents;
    using Metrics;
    using NewInputSystem;
    using GUI.Generic.CollectionEntries;

    using BuildingSystem.Building;

    using Localization;




    // ReSharper disable InconsistentNaming
    public class BuildingInfoDisplayer : MonoBehaviour
    {
        /// <summary>
        /// Receives either the plain localized building name or the info title template filled with
        /// the name and level.
        /// </summary>
        public UILabel BuildingName;
        public BuildingIcon IconSprite;
        /// <summary>
        /// Each DisplayProperty call appends one line here; nothing removes lines except the clear
        /// in OnEnable.
        /// </summary>
        public ListEntries InfoEntries;
        public UILabel ShortDescription;
        public UILabel LongDescription;

        /// <summary>
        /// Runs every time the panel is shown. The clear must come first because DisplayProperties
        /// only appends, so reopening the panel would otherwise stack old lines under new ones.
        /// </summary>
        private void OnEnable()
        {
            this.InfoEntries.ClearEntries();
            this.DisplayProperties();
        }

        private void DisplayProperties()
        {
            // If a manager singleton or the selection is missing, nothing is logged or shown. The
            // entry list stays empty and the labels keep whatever text they had before.
            if (BuildingManagementHandler.Instance != null
                && BuildingManagementHandler.Instance.CurrentSelectedBuilding != null
                && BuildingManager.instance != null)
            {
                MetricsWrapper.LogUiMetrics("info:building");
                // Maps the selected visual object to its shared building data. Its Type is cast to
                // BuildingType for every lookup below.
                BuildingCommon building = BuildingManager.instance.GetBuildingCommonFromVisual(BuildingManagementHandler.Instance.CurrentSelectedBuilding);
                BuildingConstant buildingConstant = Conf.Instance.GetBuildingConstant((BuildingType)building.Type);
                BuildingLocalizationData localizationData = LocalizationManager.Instance.GetBuildingLocalizationData((BuildingType)building.Type);

                // A level of 0 is shown as level 1, so level-indexed constant arrays, the title
                // and the icon use level 1 data. For example, a level 0 building reports
                // MaxHealth[1]. Bunker, Headquarters and drone lines below index with the raw
                // Level instead.
                var tempBuildingLevelIndex = building.Level;
                if (tempBuildingLevelIndex == 0)
                    tempBuildingLevelIndex++;

                // The boon level comes from the own player. The station boosts come from the
                // selected player and the selected object's alliance.
                var boonLevel = ClientCache.OwnPlayer.CurrentBoonLevel;

                // The health bonus is the boon bonus plus base times the defence station fraction.
                // For example, with MaxHealth 1000, a boon bonus of 50 and a fraction of 0.1, the
                // bonus is 150, and the line reads "1000" with "+150".
                var healthBoonValue = GetBoonBonus(boonLevel, buildingConstant.MaxHealth[tempBuildingLevelIndex], LineIconType.Health);
                healthBoonValue += buildingConstant.MaxHealth[tempBuildingLevelIndex] * GetDefenceBoostStationBoost(LineIconType.Health);
                // These stay 0 when the building has no damage data, so a damage line then shows
                // "0" with no bonus text.
                var damageBase  = 0f;
                var damageBonus = 0f;
                // Mines get no health line, and their damage is the raw Damage entry rather than a
                // DPS value. Other buildings need both the Damage and FireRate arrays to get a
                // damage value.
                if ((BuildingType)building.Type != BuildingType.Mine)
                {
                    this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Health, LineIconType.Health, buildingConstant.MaxHealth[tempBuildingLevelIndex], healthBoonValue);
                    if (buildingConstant.Damage != null && buildingConstant.Damage.Length > 0 && buildingConstant.FireRate != null && buildingConstant.FireRate.Length > 0)
                    {
                        damageBase = GetDPS((BuildingType)building.Type, tempBuildingLevelIndex);
                        // The boon bonus is computed on the DPS truncated to an int, while the
                        // station part uses the full float value.
                        damageBonus = GetBoonBonus(boonLevel, (int)damageBase, LineIconType.Damage);
                        damageBonus += damageBase * GetDefenceBoostStationBoost(LineIconType.Damage);
                    }
                }
                else
                {
                    if (buildingConstant.Damage != null && buildingConstant.Damage.Length > 0)
                    {
                        damageBase = buildingConstant.Damage[tempBuildingLevelIndex];
                        damageBonus = GetBoonBonus(boonLevel, (int)damageBase, LineIconType.Damage);
                        damageBonus += damageBase * GetDefenceBoostStationBoost(LineIconType.Damage);
                    }
                }               

                float asteroidRingRadius = Conf.Instance.PlanetConstant.AsteroidRingRadius;
                // Scales collector production by where the building stands on the planet.
                float efficiency = CollectorCalculator.GetCollectingEfficiency(building.PositionX, building.PositionY);

                Guid allianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
                var allianceData = ClientCache.AllianceCache.GetAllianceData(allianceId);
                // Without a matching CollectorBoost station on the selected player's orbit, this
                // is 0, so BoostPercentages[0] is used.
                var stationLevel = GetStationBonusLevel(ClientCache.CurrentSelectedPlayer, allianceData.Stations, AllianceStationType.CollectorBoost);

                var stationBoostValue = 0f;

                // Only collectors get a station boost. GetResource picks the percentage for the
                // building's resource, and the division by 100 turns it into a fraction. For
                // example, 20 gives 0.2, and a rate of 100 at efficiency 0.5 shows "50" with
                // "+10".
                if (BuildingHelpers.IsCollector((BuildingType)building.Type))
                {
                    stationBoostValue = ResourceLogic.GetResource(Conf.Instance.BoostConstant.ResourceBoostConstant.BoostPercentages[stationLevel], (BuildingType)building.Type) / 100.0f; 
                }

                // Chooses the type-specific lines. A type not listed here adds nothing beyond the
                // health line that every non-mine building already got.
                switch ((BuildingType)building.Type)
                {
                    case BuildingType.BaseAttack:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;

                    case BuildingType.ShieldGenerator:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Shield, LineIconType.Shield, buildingConstant.ShieldHp[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.CreditCollector:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Credit, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency * stationBoostValue);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Credit, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.PlasticCollector:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Plastic, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency * stationBoostValue);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Plastic, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.AlloyCollector:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Alloy, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency * stationBoostValue);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Alloy, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.ExoCollector:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Exo, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency, buildingConstant.CollectionRate[tempBuildingLevelIndex] * efficiency * stationBoostValue);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Exo, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.CreditStorage:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Storage, LineIconType.Credit, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.PlasticStorage:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Storage, LineIconType.Plastic, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.AlloyStorage:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Storage, LineIconType.Alloy, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.ExoStorage:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Storage, LineIconType.Exo, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.Garage:
                    case BuildingType.Barracks:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.UnitCapacity, buildingConstant.Capacity[tempBuildingLevelIndex]);
                        break;

                    case BuildingType.Mine:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;

                    case BuildingType.Vault:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Credit, LineIconType.Credit, buildingConstant.VaultCapacity[tempBuildingLevelIndex].Credit);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Plastic, LineIconType.Plastic, buildingConstant.VaultCapacity[tempBuildingLevelIndex].Plastic);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Alloy, LineIconType.Alloy, buildingConstant.VaultCapacity[tempBuildingLevelIndex].Alloy);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Exo, LineIconType.Exo, buildingConstant.VaultCapacity[tempBuildingLevelIndex].Exo);
                        // The vault percentage is formatted to a whole number with a percent sign
                        // and passed as text, so this line never carries bonus text.
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Protection, LineIconType.VaultProtection, buildingConstant.VaultPercentage[tempBuildingLevelIndex].ToString("0") + "%");
                        break;

                    case BuildingType.Trap:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;

                    case BuildingType.Bunker:
                    case BuildingType.Headquarters:
                    {
                        // Reads planet-wide resource capacity by the raw building level. Resources
                        // with zero capacity at that level get no line.
                        var consts = Conf.Instance.PlanetConstant;

                        if (consts.ResourceCapacity[building.Level].Credit > 0)
                            this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Credit, LineIconType.Credit, consts.ResourceCapacity[building.Level].Credit);

                        if (consts.ResourceCapacity[building.Level].Plastic > 0)
                            this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Plastic, LineIconType.Plastic, consts.ResourceCapacity[building.Level].Plastic);

                        if (consts.ResourceCapacity[building.Level].Alloy > 0)
                            this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Alloy, LineIconType.Alloy, consts.ResourceCapacity[building.Level].Alloy);

                        if (consts.ResourceCapacity[building.Level].Exo > 0)
                            this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Exo, LineIconType.Exo, consts.ResourceCapacity[building.Level].Exo);

                        break;
                    }

                    case BuildingType.DroneStation:
                    case BuildingType.Drone:

                        var healerDroneConst = Conf.Instance.GetDroneConstant(DroneType.Healer);
                        var scoutDroneConst  = Conf.Instance.GetDroneConstant(DroneType.Scout);
                        // Drones per hour is one hour in seconds divided by the build time,
                        // truncated. For example, 900 seconds gives 4 and 700 seconds gives 5
                        // (5.14 truncated). Capacity uses the raw level.
                        int healerDronesPerHour = (int)(3600f / healerDroneConst.BuildTimeSeconds);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.HealerDroneProduction, LineIconType.HealDroneProduction, healerDronesPerHour);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.HealerDroneCapacity, LineIconType.HealDroneCapacity, healerDroneConst.MaxCount[(int)building.Level]);

                        int scoutDronesPerHour = (int)(3600f / scoutDroneConst.BuildTimeSeconds);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.ScoutDroneProduction, LineIconType.ScoutDroneProduction, scoutDronesPerHour);
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.ScoutDroneCapacity, LineIconType.ScoutDroneCapacity, scoutDroneConst.MaxCount[(int)building.Level]);
                        break;

                    case BuildingType.GaussTower:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;

                    case BuildingType.FlameThrower:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;

                    case BuildingType.RocketLauncher:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;

                    case BuildingType.Shotgun:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;

                    case BuildingType.MachineGun:
                        this.DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, damageBase, damageBonus);
                        break;
                }

                // After the adjustment above, a non-negative level is at least 1 here, so the
                // title branch below is the one used for those levels.
                if (tempBuildingLevelIndex <= 0)
                    this.BuildingName.text = localizationData.BuildingName;
                else
                {
                    string buildingNameExplorerTitle = LocalizationManager.Instance.UITexts.BuildingInfoTitle;

                    // ProcessConstantString fills the template's "BuildingName" and "Level" keys
                    // with the localized name and the adjusted level.
                    buildingNameExplorerTitle = buildingNameExplorerTitle.ProcessConstantString(new Dictionary<string, string> { { "BuildingName", localizationData.BuildingName }, { "Level", tempBuildingLevelIndex.ToString() } });

                    this.BuildingName.text = buildingNameExplorerTitle;
                }

                // The icon is chosen from the type and the adjusted level, so level 0 shows the
                // level 1 icon.
                this.IconSprite.SetIcon((BuildingType)building.Type, tempBuildingLevelIndex);
                this.ShortDescription.text = localizationData.BuildButtonDescription;
                this.LongDescription.text = localizationData.InfoDescription;
            }
        }

        /// <summary>
        /// Numeric overloads format with "0", rounding to a whole number. They forward to the
        /// string overloads, and the forms without a bonus pass empty bonus text.
        /// </summary>
        private void DisplayProperty(string pre, LineIconType iconType, int value)
        {
            this.DisplayProperty(pre, iconType, value.ToString("0"), String.Empty);
        }

        private void DisplayProperty(string pre, LineIconType iconType, int value, float valueAdded)
        {
            this.DisplayProperty(pre, iconType, value.ToString("0"), valueAdded);
        }

        private void DisplayProperty(string pre, LineIconType iconType, float value, float valueAdded)
        {
            this.DisplayProperty(pre, iconType, value.ToString("0"), valueAdded);
        }

        private void DisplayProperty(string pre, LineIconType iconType, string value)
        {
            this.DisplayProperty(pre, iconType, value, String.Empty);
        }

        /// <summary>
        /// A bonus of zero or less shows no bonus text. A positive bonus is rounded and prefixed
        /// with "+", so 12.6 becomes "+13".
        /// </summary>
        private void DisplayProperty(string pre, LineIconType iconType, string value, float valueAdded)
        {
            if (valueAdded <= 0)
                this.DisplayProperty(pre, iconType, value, String.Empty);
            else
                this.DisplayProperty(pre, iconType, value, "+" + valueAdded.ToString("0"));
        }

        /// <summary>
        /// Every line ends here. It also fetches the explanation bubble text for the icon type, so
        /// each icon type needs a bubble entry.
        /// </summary>
        private void DisplayProperty(string pre, LineIconType iconType, string value,string valueAdded)
        {
            InfoLineEntryData data = new InfoLineEntryData { Pre = pre, Info = value, AdditionalInfo = valueAdded, Type = iconType, ExplainText = LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(iconType) };
            this.InfoEntries.DisplayAdditional(data);
        }

        /// <summary>
        /// Only Damage and Health yield a boon bonus; every other type returns 0. A new calculator
        /// is built for each call from the given boon level.
        /// </summary>
        public static float GetBoonBonus(int boonLevel, int currentValue, LineIconType type)
        {
            if (type == LineIconType.Damage)
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                var boonData = new InitialBoostCalculator(
                    boonLevel);

                return boonData.CalculateBoonAttackBoost(currentValue);
            }
            else if (type == LineIconType.Health)
            {
                var boonData = new InitialBoostCalculator(boonLevel);
                return boonData.CalculateBoonDefenceHealthBoost(currentValue);
            }

            return 0;
        }

        /// <summary>
        /// Returns the defence station boost as a fraction, for example 15 percent becomes 0.15.
        /// The level comes from DefenceBoost stations on the selected player's orbit. Types other
        /// than Damage and Health get 0.
        /// </summary>
        public static float GetDefenceBoostStationBoost(LineIconType type)
        {
            var allianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
            var allianceData = ClientCache.AllianceCache.GetAllianceData(allianceId);
            int level = GetStationBonusLevel(ClientCache.CurrentSelectedPlayer, allianceData.Stations, AllianceStationType.DefenceBoost);
            if (type == LineIconType.Damage)
            {
                var DamageBoostConstant = Conf.Instance.BoostConstant.DefenceBoostConstant.DamageBoostPercentage[level] / 100f;
                return DamageBoostConstant;
            }
            else if (type == LineIconType.Health)
            {
                var HealthBoostConstant = Conf.Instance.BoostConstant.DefenceBoostConstant.HealthBoostPercentage[level] / 100f;
                return HealthBoostConstant;
            }

            return 0;
        }

        /// <summary>
        /// Scans every station. Each one of the given subtype on the player's orbit overwrites the
        /// level, so the last match wins rather than the highest. A null array or no match gives 0.
        /// </summary>
        public static int GetStationBonusLevel(IPlayerData player, IAllianceStationData[] stations, AllianceStationType type)
        {
            var level = 0;
            if (stations != null)
            {
                foreach (var station in stations)
                {
                    if (station.SubType == (int) type && AllianceOrbitCalculator.CheckThatPlayerAndStationOnSameOrbit(station, player))
                    {
                        level = station.Level;
                    }
                }
            }

            return level;
        }
        
        /// <summary>
        /// Looks up the constants itself and indexes them by the level passed in. DisplayProperties
        /// passes the adjusted level, which is at least 1 for non-negative building levels.
        /// </summary>
        public static float GetDPS(BuildingType type, int level)
        {
            var buildingConstant = Conf.Instance.GetBuildingConstant(type);
            var dps = 0f;
            
            if (buildingConstant.Type == BuildingType.RocketLauncher)
            {
                // Rocket DPS is direct damage per second plus the overtime damage times its
                // interval. For example, damage 10 at rate 2 plus 3 times 4 gives 32.
                dps = buildingConstant.Damage[level] * buildingConstant.FireRate[level];
                dps += buildingConstant.OvertimeDamage[level] * buildingConstant.OvertimeDamageInterval;
            }
            else if (buildingConstant.Type == BuildingType.Shotgun)
            {
                // The shotgun multiplies per-projectile damage by the projectile count. For
                // example, damage 5 at rate 1 with 6 projectiles gives 30.
                dps = buildingConstant.Damage[level] * buildingConstant.FireRate[level] * buildingConstant.ProjectileCount;
            }
            else if (buildingConstant.Type == BuildingType.GaussTower)
            {
                // The Gauss tower scales by the mean of the two sector percentages. For example,
                // 60 and 40 give 100/100/2 = 0.5, so damage 20 at rate 1 yields 10.
                dps = buildingConstant.Damage[level] * buildingConstant.FireRate[level] * (buildingConstant.FirstSectorProbabilityPercentage + buildingConstant.SecondSectorProbabilityPercentage) / 100f / 2f;
            } 
            else
            {
                // Every other type uses damage times fire rate with no extra factor.
                dps = buildingConstant.Damage[level] * buildingConstant.FireRate[level];
            }
                        
            return dps;
        }
    }
}
