/*
 * Builds the upgrade panel for one alliance station. DisplayProperties looks up the station's
 * constants by its subtype and fills rows that compare the current level with the next one. It
 * also lists newly unlocked station slots, shows the upgrade cost and enables the upgrade button.
 * Along the way it calls IsUpgradePossible, which caches two flags about the alliance's stations;
 * StartUpgrade and DisplayToastAnotherConstructionOnGoing read those flags later, so
 * DisplayProperties must run for the station first. StartUpgrade asks for confirmation in a popup,
 * then fires a start-upgrade event whose callback marks the cached station as upgrading.
 */
using System;
using Common;
using Common.Constants;
using Common.Enum;
using Common.ExtensionMethods;
using Common.Localization;
using Common.Logic;
using Common.SharedDataInterfaces;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.Alliance;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.UIRevamped.BuildingUpgrade;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using CommonData.TypeEnums;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class StationUpgradeInfoDisplayer : DisplayerCallee
    {
        public UILabel UpgradeTitleLabel;
        public StationBuildingIcon IconSprite;
        public ListEntries UpgradeInfoEntries;
        public TableEntries UpgradeUnlockEntries;
        public Transform UpgradeUnlockContainer;
        public CurrencyGroupDisplayer CostEntries;
        public Transform UpgradableContainer;
        public Transform AllianceLevelRequireContainer;
        public UILabel AllianceLevelRequireLabel;
        public UIButton UpgradeButton;
        public UILabel UpgradeCostLabel;

        /// <summary>
        /// Station shown by the last DisplayProperties call; StartUpgrade reads its TargetId to
        /// find the station to upgrade.
        /// </summary>
        private IGalaxyObjectData _galaxyObjectCommon;
        /// <summary>
        /// True when any station of the own alliance, including the displayed one, was upgrading at
        /// the last IsUpgradePossible scan.
        /// </summary>
        private bool _isAnotherConstructionOnGoin;
        /// <summary>
        /// Result of IsStateValidForUpgrade for the displayed station at the last IsUpgradePossible
        /// call; it keeps its earlier value when that station wasn't found.
        /// </summary>
        private bool _isStationStateValid;

        public void DisplayProperties(IGalaxyObjectData galaxyObjectCommon, bool isUpgrading)
        {
            gameObject.SetActive(true);

            _galaxyObjectCommon = galaxyObjectCommon;

            // DisplayProperty and DisplayUnlock only append entries, so clearing first keeps rows
            // of a previously shown station out of the lists; the unlock container is shown again
            // only when DisplayUnlock adds a row.
            UpgradeInfoEntries.ClearEntries();
            UpgradeUnlockEntries.ClearEntries();
            CostEntries.ClearEntries();
            UpgradeUnlockContainer.SetState(false);

            var stationConstant = Conf.Instance.GetStationConstant((AllianceStationType)_galaxyObjectCommon.SubType);
            var stationLocalizationData = LocalizationManager.Instance.GetAllianceStationLocalizationData((AllianceStationType)_galaxyObjectCommon.SubType);

            var level = _galaxyObjectCommon.Level;
            // Clamping keeps nextLevel at or below the maximum, so at the maximum level equals
            // nextLevel: with max 5, level 3 gives 4, while level 5 gives 5 and takes the else
            // branch. Every per-level table indexed below needs an entry at nextLevel.
            var nextLevel = Mathf.Min(_galaxyObjectCommon.Level + 1, stationConstant.MaxUpgradeLevel);
            
            if (level != nextLevel)
            {
                // Level 0 is a station not built yet, so the header uses the constructing text
                // without a level; placeholder values are passed as name/value pairs.
                if (level >= 1)
                {
                    UpgradeTitleLabel.text = StringLogic.Process(LocalizationManager.Instance.UITexts.StationUpgradeHeader, new[] { "Name", stationLocalizationData.StationName, "Level", nextLevel.ToString() });
                }
                else
                {
                    UpgradeTitleLabel.text = StringLogic.Process(LocalizationManager.Instance.UITexts.StationUpgradeHeaderConstructing, new[] { "Name", stationLocalizationData.StationName });
                }

                var buildingType = StationBuildingTypeLogic.GetBuildingType((AllianceStationType)_galaxyObjectCommon.SubType);
                // DisplayHealth also decides whether UpgradableContainer or the alliance-level
                // requirement is shown, and the visibility step near the end of this method builds
                // on that result.
                DisplayHealth(stationConstant, level, nextLevel, buildingType);
                
                // Each case adds rows through DisplayProperty, whose float overload shows the
                // current value and the difference to the next level; for example, protection 10
                // going to 15 becomes "+10%" and "+5%". UnitProductionCenter and types not listed
                // add no extra rows.
                switch ((AllianceStationType)_galaxyObjectCommon.SubType)
                {
                    case AllianceStationType.AllianceBank:
                    {
                        var currentValue = stationConstant.ProtectionPercentage[level]; //higher is better
                        var nextValue = stationConstant.ProtectionPercentage[nextLevel]; //higher is better
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Protection, LineIconType.VaultProtection, currentValue, nextValue, "+", "+", "%");
                        break;
                    }

                    case AllianceStationType.BoosterStation:
                    {
                        var planetCultivatorBoostConstant = Conf.Instance.BoostConstant.PlanetCultivatorBoostConstant;
                        var currentTimeValue = planetCultivatorBoostConstant.LoadTimeSeconds;
                        var nextTimeValue = planetCultivatorBoostConstant.LoadTimeSeconds;

                        var currentValue = planetCultivatorBoostConstant.BoostPercentage[level]; //higher is better
                        var nextValue = planetCultivatorBoostConstant.BoostPercentage[nextLevel]; //higher is better

                        DisplayProperty(LocalizationManager.Instance.GenericStation.BoostActivationTime, LineIconType.Timer, TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(currentTimeValue)), TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(nextTimeValue - currentTimeValue)), string.Empty, string.Empty, string.Empty);
                        DisplayProperty(LocalizationManager.Instance.GenericStation.ConstructionTime, LineIconType.Timer, currentValue, nextValue, "-", "-", "%");
                        break;
                    }

                    //harvestin' resourz
                    case AllianceStationType.ResourceGatheringCenter:
                    {
                        var resourceBoostConstant = Conf.Instance.BoostConstant.ResourceBoostConstant; //higher is better
                        var currentResourceGroupConstant = resourceBoostConstant.BoostPercentages[level];
                        var nextResourceGroupConstant = resourceBoostConstant.BoostPercentages[nextLevel];

                        DisplayProperty(LocalizationManager.Instance.GenericStation.Alloy, LineIconType.Alloy,
                                        currentResourceGroupConstant.Alloy, nextResourceGroupConstant.Alloy, "+", "+", "%");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Plastic, LineIconType.Plastic,
                                        currentResourceGroupConstant.Plastic, nextResourceGroupConstant.Plastic, "+", "+", "%");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Exo, LineIconType.Exo,
                                        currentResourceGroupConstant.Exo, nextResourceGroupConstant.Exo, "+", "+", "%");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Credit, LineIconType.Credit,
                                        currentResourceGroupConstant.Credit, nextResourceGroupConstant.Credit, "+", "+", "%");

                        break;
                    }

                    //offensish
                    case AllianceStationType.TroopHousing:
                    {
                        var troopBoostConstant = Conf.Instance.BoostConstant.TroopBoostConstant;
                        var currentValue = troopBoostConstant.Health[level]; //higher is better
                        var nextValue = troopBoostConstant.Health[nextLevel]; //higher is better
                        var currentDamageValue = troopBoostConstant.TrainingTime[level]; //lower is better
                        var nextDamageValue = troopBoostConstant.TrainingTime[nextLevel]; //lower is better

                        DisplayProperty(LocalizationManager.Instance.GenericStation.TroopHealth, LineIconType.Health, currentValue, nextValue, "+", "+", "%");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.TrainingTime, LineIconType.Timer, currentDamageValue, nextDamageValue, "-", "-", "%");
                        break;
                    }

                    //defensish
                    case AllianceStationType.DefenseArsenal:
                    {
                        var defenceBoostConstant = Conf.Instance.BoostConstant.DefenceBoostConstant;
                        var currentValue = defenceBoostConstant.HealthBoostPercentage[level]; //higher is better
                        var nextValue = defenceBoostConstant.HealthBoostPercentage[nextLevel]; //higher is better
                        var currentDamageValue = defenceBoostConstant.DamageBoostPercentage[level]; //higher is better
                        var nextDamageValue = defenceBoostConstant.DamageBoostPercentage[nextLevel]; //higher is better

                        DisplayProperty(LocalizationManager.Instance.GenericStation.DefenceHealth, LineIconType.Health, currentValue, nextValue, "+", "+", "%");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.DefenceDamage, LineIconType.Damage, currentDamageValue, nextDamageValue, "+", "+", "%");
                        break;
                    }
                    
                    case AllianceStationType.AllianceCenter:
                    {
                        var allianceConstant = Conf.Instance.AllianceConstant;
                        var currentValueOrbit = allianceConstant.Orbits[level];
                        var nextValueOrbit = allianceConstant.Orbits[nextLevel];
                        var currentValueRelic = allianceConstant.RelicSlots[level];
                        var nextValueRelic = allianceConstant.RelicSlots[nextLevel];
                        var currentValueBuilding = allianceConstant.StationSlots[level];
                        var nextValueBuilding = allianceConstant.StationSlots[nextLevel];
                        var currentValueMembers = allianceConstant.PlayerSlots[level];
                        var nextValueMembers = allianceConstant.PlayerSlots[nextLevel];

                        // An empty current prefix shows plain counts, e.g. 3 player slots going to
                        // 5 show "3" and "+2".
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Rings, LineIconType.AllianceMaxRing, currentValueOrbit, nextValueOrbit, "", "+", "");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Relics, LineIconType.AllianceMaxRelic, currentValueRelic, nextValueRelic, "", "+", "");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Stations, LineIconType.AllianceMaxStation, currentValueBuilding, nextValueBuilding, "", "+", "");
                        DisplayProperty(LocalizationManager.Instance.GenericStation.Players, LineIconType.AllianceMaxMember, currentValueMembers, nextValueMembers, "", "+", "");

                        // Every station type is checked; DisplayUnlockAtNextLevel skips
                        // AllianceCenter and None and adds a row only when nextLevel raises that
                        // type's allowed count.
                        foreach (AllianceStationType stationType in Enum.GetValues(typeof(AllianceStationType)))
                        {
                            DisplayUnlockAtNextLevel(stationType, nextLevel);
                        }

                        break;
                    }

                    case AllianceStationType.UnitProductionCenter:
                        break;
                }

                IconSprite.SetIcon((AllianceStationType)_galaxyObjectCommon.SubType);

                // The cost table is indexed by the current level, not by nextLevel.
                CostEntries.Display(stationConstant.UpgradeCost[level]);
                // IsUpgradePossible also refreshes _isAnotherConstructionOnGoin and
                // _isStationStateValid; the max-level branch below doesn't call it, so there the
                // flags keep their earlier values.
                UpgradeButton.SetIsEnabled(IsUpgradePossible(_galaxyObjectCommon.TargetId));
            }
            else
            {
                // At max level the header shows the current level, the button stays disabled, and
                // no rows, cost or requirement are shown.
                UpgradeTitleLabel.text = StringLogic.Process(LocalizationManager.Instance.UITexts.StationUpgradeHeader, new[] { "Name", stationLocalizationData.StationName, "Level", level.ToString() });
                IconSprite.SetIcon((AllianceStationType)_galaxyObjectCommon.SubType);
                UpgradeButton.SetIsEnabled(false);
                AllianceLevelRequireContainer.SetState(false);
                UpgradableContainer.SetState(false);
            }

            // For other types the container keeps the visibility left by the earlier steps
            // (DisplayHealth, the max-level branch, or an earlier call when neither touched it)
            // and is hidden while an upgrade runs; for AllianceCenter it is recomputed only from
            // whether a next level exists.
            if (stationConstant.Type != AllianceStationType.AllianceCenter)
            {
                UpgradableContainer.SetState(UpgradableContainer.gameObject.activeSelf && !isUpgrading);
            }
            else
            {
                UpgradableContainer.SetState(level != nextLevel && !isUpgrading);
            }

            UpgradeButton.SetText(LocalizationManager.Instance.UITexts.StationUpgradeStart);
            UpgradeCostLabel.text = LocalizationManager.Instance.UITexts.StationUpgradeDonationCost;
        }
        
        public void StartUpgrade()
        {
            // Both checks use the flags from the last IsUpgradePossible call, and the state check
            // comes first, so a station in the wrong state shows that toast even when another
            // construction is running.
            if (!_isStationStateValid)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotUpgradeStationWrongState);
                return;
            }
            
            if (_isAnotherConstructionOnGoin)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotUpgradeStationSingleLimit);
                return;
            }

            var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.InitiateStationUpgrade);
            // The station is looked up in the alliance cache only when the player accepts, so it
            // reflects the cache at that moment; the callback checks it for null before marking
            // it.
            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                var ownAlliance = ClientCache.AllianceCache.OwnAllianceData;
                var station = ownAlliance.GetStationById(_galaxyObjectCommon.TargetId);

                // The callback marks the cached station as upgrading, pushes it to the map's
                // own-object repository and refreshes the caller's button; CancelSelecting below
                // runs right after the event is fired, without waiting for that callback.
                GameEvents.Events.Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationStartUpgradeEvent(station, () =>
                {
                    if (station != null)
                    {
                        station.IsUpgrading = true;
                        MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnStation(station);
                    }

                    Caller.RefreshButtonState();
                }));

                Caller.CancelSelecting();
            }));
        }

        /// <summary>
        /// Uses the same two checks as StartUpgrade but only shows a toast, with its own toast
        /// types; nothing happens when both checks pass.
        /// </summary>
        public void DisplayToastAnotherConstructionOnGoing()
        {
            if (!_isStationStateValid)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotUpgradeStationUnsuitableState);
                return;
            }
            
            if (_isAnotherConstructionOnGoin)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotUpgradeStationSingleOnly);
            }
        }

        /// <summary>
        /// Adds a health row only when the station maps to a building type, then compares the
        /// station level with the cap allowed by the alliance's level; for BuildingType.NONE this
        /// method only hides the requirement container.
        /// </summary>
        private void DisplayHealth(AllianceStationConstant stationConstant, int level, int nextLevel, BuildingType buildingType)
        {
            AllianceLevelRequireContainer.SetState(false);

            if (buildingType != BuildingType.NONE)
            {
                var buildingConstant = Conf.Instance.GetBuildingConstant(buildingType);
                DisplayProperty(LocalizationManager.Instance.GenericStation.Health, LineIconType.Health, buildingConstant.MaxHealth[level], buildingConstant.MaxHealth[nextLevel]);

                var ownAlliance = ClientCache.AllianceCache.OwnAllianceData;
                
                // UpgradeLevelLimit is indexed by alliance level, so the alliance level must fall
                // within the array; the station can be upgraded while its level is below the cap
                // for that alliance level.
                bool allianceLevelSufficiency = level < stationConstant.UpgradeLevelLimit[(int)ownAlliance.Alliance.Level];
                if (!allianceLevelSufficiency)
                {
                    int alliancerequiredLevel = 0;
                    
                    // Finds the first alliance level whose cap equals nextLevel and shows it as
                    // the requirement. Example: caps [1, 2, 3], alliance level 0, station level 1:
                    // 1 < 1 fails, nextLevel 2 matches index 1, so "1" is shown. If no cap equals
                    // nextLevel, the label shows 0.
                    for (int i = 0; i <  stationConstant.UpgradeLevelLimit.Length; i++)
                    {
                        if (nextLevel == stationConstant.UpgradeLevelLimit[i])
                        {
                            alliancerequiredLevel = i;
                            break;
                        }
                    }

                    AllianceLevelRequireLabel.text = alliancerequiredLevel.ToString("0");
                }

                UpgradableContainer.SetState(allianceLevelSufficiency);
                AllianceLevelRequireContainer.SetState(!allianceLevelSufficiency);
            }
        }

        private void DisplayProperty(string propertyName, LineIconType type, float value1, float value2, string value1Prefix = "", string value2Prefix = "+", string valueSuffix = "")
        {
            // Both values are rounded to whole numbers and the difference becomes the second
            // value, e.g. 10 and 15 give "10" and "5"; a difference that rounds to "0" leaves the
            // next column empty.
            DisplayProperty(propertyName, type, value1.ToString("0"), (value2 - value1).ToString("0"), value1Prefix, value2Prefix, valueSuffix);
        }

        private void DisplayProperty(string propertyName, LineIconType type, string value1, string value2, string value1Prefix = "", string value2Prefix = "+", string valueSuffix = "")
        {
            var currentValue = value1Prefix + value1 + valueSuffix;
            // A next value of exactly "0" means no change, so NextInfo stays empty; prefix and
            // suffix wrap the number, so "+", "5" and "%" give "+5%".
            var nextValue = value2 != "0" ? value2Prefix + value2 + valueSuffix : string.Empty;
            var data = new UpgradeInfoLineStationEntryData
            {
                Pre = propertyName,
                Info = currentValue,
                NextInfo = nextValue,
                Type = type
            };

            UpgradeInfoEntries.DisplayAdditional(data);
        }

        private void DisplayUnlockAtNextLevel(AllianceStationType stationType, int nextLevel)
        {
            // AllianceCenter is the station being upgraded here and None is not a real type, so
            // neither gets an unlock row.
            if (stationType == AllianceStationType.AllianceCenter || stationType == AllianceStationType.None)
            {
                return;
            }

            var constant = Conf.Instance.GetStationConstant(stationType);
            var newAmount = 0;
            // Only the change from nextLevel - 1 to nextLevel counts; limits [0, 1, 1, 2] at
            // nextLevel 3 give 2 - 1 = 1 new slot. Level 0, a missing constant or missing limits
            // give 0 and therefore no row.
            if (nextLevel > 0 && constant != null && constant.QuantityLevelLimit != null)
            {
                // compare to previous level
                newAmount = constant.QuantityLevelLimit[nextLevel] - constant.QuantityLevelLimit[nextLevel - 1];
            }

            // Station types not listed keep BuildingType.NONE for the unlock entry.
            var type = BuildingType.NONE;
            switch (stationType)
            {
                case AllianceStationType.Vault:
                    type = BuildingType.ALLIANCE_VAULT;
                    break;
                case AllianceStationType.PlanetCultivator:
                    type = BuildingType.ALLIANCE_TIMEMACHINE;
                    break;
                case AllianceStationType.ResourceGatheringCenter:
                    type = BuildingType.ALLIANCE_RESOURCECENTER;
                    break;
                case AllianceStationType.TroopHousing:
                    type = BuildingType.ALLIANCE_TROOPHOUSING;
                    break;
                case AllianceStationType.DefenseArsenal:
                    type = BuildingType.ALLIANCE_DEFENCEARMOURY;
                    break;
                case AllianceStationType.UnitProductionCenter:
                    type = BuildingType.ALLIANCE_UNITPRODUCTIONCENTER;
                    break;
            }

            DisplayUnlock(type, newAmount);
        }

        private void DisplayUnlock(BuildingType type, int amount)
        {
            // Zero or negative amounts add nothing and leave the container hidden; the first
            // positive amount reveals it.
            if (amount > 0)
            {
                var data = new BuildingUpgradeUnlockEntryData
                {
                    Type = type,
                    Amount = amount
                };

                UpgradeUnlockEntries.DisplayAdditional(data);

                UpgradeUnlockContainer.SetState(true);
            }
        }

        /// <summary>
        /// A single pass over the own stations sets the block flag when any station is upgrading,
        /// including the shown one, and finds the shown station by id to check its own state.
        /// </summary>
        private bool IsUpgradePossible(Guid stationId)
        {
            // The flag is reset before the scan so that a construction which has finished
            // elsewhere no longer blocks this station.
            _isAnotherConstructionOnGoin = false; //ugly ass sync, watch out

            AllianceStationCommon ownStation = null;
            var ownAlliance = ClientCache.AllianceCache.OwnAllianceData;
            if (ownAlliance.Stations != null)
            {
                foreach (var station in ownAlliance.Stations)
                {
                    if (station != null && station.IsUpgrading)
                    {
                        _isAnotherConstructionOnGoin = true;
                    }

                    if (station != null && station.Id == stationId)
                    {
                        ownStation = station;
                    }
                }
            }

            // When the station isn't in the cache the result is false and _isStationStateValid
            // keeps its earlier value.
            if (ownStation != null)
            {
                _isStationStateValid = ownStation.IsStateValidForUpgrade();
                return !_isAnotherConstructionOnGoin && _isStationStateValid;
            }

            return false;
        }
    }
}
