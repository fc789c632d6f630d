/*
 * Shows one row of the station build menu and starts construction when its button is pressed.
 * DisplayData stores the row data, fills the labels and hides the upgrade hint, max-reached marker
 * and cost. It then shows one of them depending on whether total slots are free and whether this
 * type is below its own limit. SelectBuilding later reads the stored data to spawn that station
 * type and close the menu.
 */
using System.Collections.Generic;
using Common.Constants;
using Common.Enum;
using Common.Logic;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.BuildStationMenu {
    public class BuildStationMenuEntry : MonoBehaviour, ICollectionEntry {
        public StationBuildingIcon Icon;
        public UILabel NameLabel;
        public UILabel CountLabel;
        public UILabel LimitLabel;
        public UILabel ShortDescription;
        public UILabel MaxLimitReachedLabel;
        public UILabel AllianceLevelRequiredUpgrade;
        public Transform MaxAmountReached;
        public CurrencyGroupDisplayer CostDisplayer;
        public UIButton BuildSelectButton;
        
        private BuildStationMenuEntryData _data;

        /// <summary>
        /// Input of any other type is ignored, leaving the previous display and data as they were.
        /// </summary>
        public void DisplayData(object o) {
            if (o is BuildStationMenuEntryData) {
                _data = (BuildStationMenuEntryData) o;

                Icon.SetIcon(_data.Type);
                NameLabel.text = _data.Name;
                CountLabel.text = _data.Count.ToString("0");
                LimitLabel.text = _data.Limit.ToString("0");
                ShortDescription.text = _data.ShortDescription;
                MaxLimitReachedLabel.text = LocalizationManager.Instance.UITexts.BuildMenuMaxLimitReached;
                CostDisplayer.Display(_data.Cost);
                // All three optional elements start hidden so a reused entry does not keep state
                // from earlier data; the handlers below turn on at most one of them.
                AllianceLevelRequiredUpgrade.SetState(false);
                MaxAmountReached.SetState(false);
                CostDisplayer.SetState(false);
                // Total slots are checked before the per-type limit: once all slots are used, the
                // per-type count no longer matters.
                if (_data.CurrentTotalStations < _data.CurrentTotalStationsLimit) {
                    HandleTotalStationLimitNotReached();
                } else {
                    HandleMaxStationsBuilt();
                }
            }
        }

        private void HandleTotalStationLimitNotReached() {
            // Example: with Limit 2 and MaxLimit 4, Count 2 disables the button and shows the
            // level needed. Count 4 shows the max-reached marker instead, and Count 1 enables
            // building and shows the cost.
            var limitReached = _data.Count >= _data.Limit;
            var maxLimitReached = _data.Count >= _data.MaxLimit;
            if (limitReached) {
                BuildSelectButton.SetIsEnabled(false);
                if (maxLimitReached)
                    MaxAmountReached.SetState(true);
                else ShowAllianceUpgradeLevelRequired();
            } else {
                BuildSelectButton.SetIsEnabled(true);
                CostDisplayer.SetState(true);
            }
        }
        
        private void HandleMaxStationsBuilt() {
            BuildSelectButton.SetIsEnabled(false);
            // If the current slot limit already equals the highest level's slot count, no alliance
            // upgrade adds slots, so the max-reached marker is shown instead of a level hint.
            var maxLimitReached = _data.CurrentTotalStationsLimit >= _data.MaxTotalStationsLimit;
            if (maxLimitReached)
                MaxAmountReached.SetState(true);
            else ShowAllianceUpgradeLevelRequired();
        }

        private void ShowAllianceUpgradeLevelRequired() {
            string message = LocalizationManager.Instance.UITexts.AllianceLevelRequireToUnlockMoreTotalStation;
            // Replaces the "Level" placeholder in the localized text with the required level: with a
            // slot free, the level that raises this type's limit, else the one that adds slots.
            message = StringLogic.ProcessConstantString(message, new Dictionary<string, string>() {
                {"Level", "" + (_data.CurrentTotalStations < _data.CurrentTotalStationsLimit ? _data.AllianceLevelRequiredForMoreStations : _data.AllianceLevelRequiredForMoreTotalStations)}
            });
            AllianceLevelRequiredUpgrade.text = message;
            AllianceLevelRequiredUpgrade.SetState(true);
        }

        /// <summary>
        /// While an alliance construction is in progress, only a toast is shown and the menu stays
        /// open; otherwise the station is spawned in build mode and the whole menu is hidden.
        /// </summary>
        public void SelectBuilding() {
            if (MapManager.Instance.ObjectRepositoryExtensionOwn.IsAllianceConstructionBusy) {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotConstructStationSingleLimit);
                return;
            }
            MapAllianceBuildModeManager.Instance.TrySpawnStation(_data.Type);
            SingletonMonobehaviour<BuildStationMenuDisplayer>.Instance.SetState(false);
        }
    }
}
