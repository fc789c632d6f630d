/*
 * Builds the research lab's list of unit upgrade entries and opens the unit info and upgrade
 * panels. Each time the object is enabled, it registers itself as the singleton instance, rebuilds
 * the list and sets the header. For every unit type, the rebuild combines the upgrade status, unit
 * constants, planet level and research lab level into one entry data object. The table shows these
 * objects through ResearchLabUnitEntry.
 */
using System.Collections.Generic;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Localization;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped.UnitInfo;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using CommonData.EntityCommons;

namespace LpClient.UIRevamped.ResearchLab
{
    public class ResearchLabDisplayer : SingletonMonobehaviourAwake<ResearchLabDisplayer>
    {
        public TableEntries ResearchEntries;
        public UnitInfoDisplayer InfoDisplayer;
        public UnitUpgradeDisplayer UpgradeDisplayer;
        public UILabel HeaderLabel;

        private void OnEnable()
        {
            // The singleton field is set on every enable, so it points at this object whenever the
            // panel is active.
            _instance = this;
            UpdateResearchView();
            HeaderLabel.text = LocalizationManager.Instance.UITexts.ResearchLabHeader;
        }

        public void UpdateResearchView()
        {
            // Old rows are cleared so a rebuild replaces the list rather than extending it.
            ResearchEntries.ClearEntries();

            var entries = new List<ResearchLabUnitEntryData>();

            foreach (var type in UnitUpgrades.UnitTypes)
            {
                var upgrade = Singleton<UnitUpgradeController>.Instance.GetUpgradeStatus(type);
                var unitConstant = Conf.Instance.GetUnitConstant(type);
                var planetLevel = ClientCache.OwnBuildingCommonPlanet.Level;
                var maxLevelAllowedByReactor = 0;
                var buildingLevelLevelAvailable = 0;
                var currentMaxLevelAllowed = 0;

                // Scans all buildings. If several are research labs, the last one's level wins;
                // with none, the level stays 0.
                foreach (var building in BuildingManager.instance.Buildings)
                {
                    if (building.Type == (byte)BuildingType.ResearchLab)
                    {
                        buildingLevelLevelAvailable = building.Level;
                    }
                }

                // Finds the first index whose level limit equals the next upgrade level; that
                // index is the lab level needed. Limits {1, 3, 5} at current level 2 give index 1.
                // With no match, the index stays 0.
                for (var i = 0; i < unitConstant.UpgradeLevelLimit.Length; i++)
                {
                    if (unitConstant.UpgradeLevelLimit[i] == upgrade.Level + 1)
                    {
                        maxLevelAllowedByReactor = i;
                        break;
                    }
                }

                // Below the unlock planet level, the allowed level stays 0. Otherwise it is 1,
                // raised to current level + 1 when the lab level reaches the required index.
                if (planetLevel >= unitConstant.UnlockAtPlanetLevel)
                {
                    currentMaxLevelAllowed = 1;

                    if (buildingLevelLevelAvailable >= maxLevelAllowedByReactor)
                        currentMaxLevelAllowed = upgrade.Level + 1;
                }

                // The allowed level is capped at the last level limit, so limits {1, 3, 5} never
                // allow more than 5.
                var finalMaxLevel = unitConstant.UpgradeLevelLimit[unitConstant.UpgradeLevelLimit.Length - 1];
                currentMaxLevelAllowed = Mathf.Min(currentMaxLevelAllowed, finalMaxLevel);

                // Cost and time are indexed by the current level, clamped to each table's bounds
                // so a level past a table reuses its last entry.
                var data = new ResearchLabUnitEntryData
                {
                    Upgrade = upgrade,
                    Cost = unitConstant.UpgradeCost[Mathf.Clamp(upgrade.Level, 0, unitConstant.UpgradeCost.Length - 1)],
                    TimeInSeconds = unitConstant.UpgradeTime[Mathf.Clamp(upgrade.Level, 0, unitConstant.UpgradeTime.Length - 1)],
                    CurrentMaxLevelAllowed = currentMaxLevelAllowed,
                    PlanetLevelRequired = unitConstant.UnlockAtPlanetLevel,
                    ResearchLabLevelRequired = maxLevelAllowedByReactor,
                    FinalMaxLevel = finalMaxLevel,
                    Name = LocalizationManager.Instance.GetUnitLocalizationData(type).Name,
                };

                entries.Add(data);
            }

            // All rows are handed to the table at once as an array.
            ResearchEntries.DisplayCollection(entries.ToArray());
        }

        public void ShowUnitInfo()
        {
            InfoDisplayer.SetState(true);
        }

        /// <summary>
        /// ResearchLabUnitEntry sets the controller's checked upgrade before it calls this.
        /// </summary>
        public void ShowUnitUpgrade()
        {
            UpgradeDisplayer.SetState(true);
        }

        public void SpeedupCurrentUpgrade()
        {
            UpgradeDisplayer.SpeedupCurrentUpgrading();
        }
    }
}
