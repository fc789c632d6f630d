/*
 * Fills the station build menu with one entry per alliance station type. Whenever the object is
 * enabled, it sets the header and rebuilds the first tab from Tab1Types. Each entry gets a
 * BuildStationMenuEntryData built from configuration constants, localization and a count of the
 * alliance's stations on the map. The entries decide from those numbers what to show; this class
 * only gathers them.
 */
using System.Linq;
using Common.Constants;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Localization;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.BuildStationMenu {
    public class BuildStationMenuDisplayer : SingletonMonobehaviour<BuildStationMenuDisplayer> {
        public ListEntries Tab1;
        public ListEntries Tab2;
        public ListEntries Tab3;
        public UILabel Header;

        /// <summary>
        /// The order here is the order of entries in the first tab, because DisplayTab adds them
        /// one by one in array order.
        /// </summary>
        public static AllianceStationType[] Tab1Types = new[] {
            AllianceStationType.AllianceContactStation,
            AllianceStationType.TradingPost,
            AllianceStationType.AllianceFoundryStation,
            AllianceStationType.RepublicRepairShip,
            AllianceStationType.RepublicShield,
            AllianceStationType.RepublicMarineStation,
        };

        /// <summary>
        /// Sets the header once at startup; OnEnable sets it again so the text is current each time
        /// the menu opens.
        /// </summary>
        protected override void Awake() {
            base.Awake();

            Header.text = LocalizationManager.Instance.UITexts.StationBuildMenuHeader;
        }

        /// <summary>
        /// Runs on every enable, so the tab is rebuilt each time the menu is shown and picks up
        /// newly built stations and level changes.
        /// </summary>
        private void OnEnable() {
            Header.text = LocalizationManager.Instance.UITexts.StationBuildMenuHeader;
            DisplayTab(Tab1, Tab1Types);
        }

        private void DisplayTab(ListEntries tab, AllianceStationType[] tabData) {
            // Cleared first so that reopening the menu does not stack duplicate entries.
            tab.ClearEntries();
            var alliance = ClientCache.AllianceCache.OwnAllianceData.Alliance;
            // Computed once before the loop because the total across all types is the same for
            // every entry.
            var totalBuiltStations = GetTotalBuiltStations();
            foreach (var stationType in tabData) {
                var stationConstant = Conf.Instance.GetStationConstant(stationType);
                var count = GetStationBuildingCount(stationType);
                AllianceStationLocalizationData locale =
                    LocalizationManager.Instance.GetAllianceStationLocalizationData(stationType);

                // The per-type and total limit arrays are indexed directly by alliance level, and
                // their last element is taken as the cap at the highest level. For example, with
                // QuantityLevelLimit {0,1,2,4} and level 2, Limit is 2 and MaxLimit is 4. Cost is
                // the first element of UpgradeCost, the price to build.
                var data = new BuildStationMenuEntryData {
                    Type = stationType,
                    Name = locale.StationName,
                    Count = count,
                    Limit = stationConstant.QuantityLevelLimit[(int) alliance.Level],
                    MaxLimit = stationConstant.QuantityLevelLimit[stationConstant.QuantityLevelLimit.Length - 1],
                    AllianceLevelRequiredForMoreStations = LevelLimitLogic.GetLevelRequired(count, stationConstant.QuantityLevelLimit),
                    CurrentTotalStations = totalBuiltStations,
                    CurrentTotalStationsLimit = Conf.Instance.AllianceConstant.StationSlots[(int) alliance.Level],
                    MaxTotalStationsLimit = Conf.Instance.AllianceConstant.StationSlots[Conf.Instance.AllianceConstant.StationSlots.Length - 1],
                    AllianceLevelRequiredForMoreTotalStations = LevelLimitLogic.GetLevelRequired(totalBuiltStations, Conf.Instance.AllianceConstant.StationSlots),
                    ShortDescription = locale.BuildButtonDescription,
                    Cost = stationConstant.UpgradeCost[0]
                };
                tab.DisplayAdditional(data);
            }
        }

        /// <summary>
        /// Counts the own alliance's child map objects that are alliance stations of the given
        /// subtype.
        /// </summary>
        private int GetStationBuildingCount(AllianceStationType allianceStationType) {
            return MapManager.Instance.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject().Values.Count(
                galaxyObject =>
                    galaxyObject.Data.Type == (byte) GalaxyObjectType.AllianceStation && galaxyObject.Data.SubType == (byte) allianceStationType);
        }

        /// <summary>
        /// Counts every own alliance station except the Headquarters, so the Headquarters never
        /// uses up a station slot.
        /// </summary>
        private int GetTotalBuiltStations() {
            return MapManager.Instance.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject().Values.Count(
                galaxyObject =>
                    galaxyObject.Data.Type == (byte) GalaxyObjectType.AllianceStation && galaxyObject.Data.SubType != (byte) AllianceStationType.Headquarters);
        }
    }
}
