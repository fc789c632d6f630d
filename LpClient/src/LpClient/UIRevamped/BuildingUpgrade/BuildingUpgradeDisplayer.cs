/*
 * Fills the building upgrade panel for the building currently selected in
 * BuildingManagementHandler, and handles the panel's upgrade buttons. Each time the panel is
 * enabled, OnEnable clears the lists and DisplayProperties redraws them. DisplayProperties reads
 * the building's current level and clamps the target level to the maximum. It then adds stat lines
 * through the DisplayProperty overloads and unlock entries through DisplayUnlock, and sets the
 * cost, the time and the instant gem cost. StartUpgrade and InstantUpgrade look up the same
 * selected building again. Each either calls PlayerOwnManagementHandler directly or fires a popup
 * event whose confirm callback makes that call. Per-level tables from Conf are indexed by the
 * current level for present values and cost, and by the target level for values after the upgrade.
 */
using System.Collections.Generic;
using Common.Constants;
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.SceneHandlers;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using UnityEngine;
using Common.Localization;
using Common.Logic;
using LpClient.Network;
using LpClient.Utility.Generic;

namespace LpClient.UIRevamped.BuildingUpgrade
{
    /// <summary>
    /// Singleton panel; none of its public UI fields are assigned in this class, and every method
    /// looks up the selected building afresh instead of caching it.
    /// </summary>
    public class BuildingUpgradeDisplayer : SingletonMonobehaviour<BuildingUpgradeDisplayer>
    {
        public UILabel UpgradeTitleLabel;
        public BuildingIcon IconSprite;

        /// <summary>
        /// Stat lines: OnEnable clears them, DisplayProperties clears them again at its start, and
        /// the DisplayProperty overloads then append to them in call order.
        /// </summary>
        public ListEntries UpgradeInfoEntries;

        /// <summary>
        /// Unlock list of building and resource entries; it is only filled when the selected
        /// building is HqBase, and its container is hidden on enable and shown again only in that
        /// case.
        /// </summary>
        public TableEntries UpgradeUnlockEntries;
        public Transform UpgradeUnlockContainer;
        public UILabel UnlockLabel;

        public CurrencyGroupDisplayer CostEntries; // Entries containing resources required to upgrade

        public UILabel UpgradeTimeLabel;
        public UILabel InstantLabel;
        public UILabel UpgradeLabel;

        /// <summary>
        /// Gem price of finishing the upgrade at once, as computed by
        /// GemCalculator.GetGemInstantUpgrade for the selected building.
        /// </summary>
        public UILabel InstantCostAmount;
        public CurrencyIcon InstantIcon;

        public GameObject SpeedupPopupPrefab;
        /// <summary>
        /// LevelRequireContainer and UpgradableContainer are always toggled as opposites by the
        /// level-limit check; the player-level container is used only for HqBase, and the
        /// planet-level one for all other types.
        /// </summary>
        public Transform LevelRequireContainer;
        public Transform UpgradableContainer;
        public Transform PlanetLevelRequireContainer;
        public Transform PlayerLevelRequireContainer;
        public UILabel PlanetLevelRequired;
        public UILabel PlayerLevelRequired;

        /// <summary>
        /// Clears all three lists and hides the unlock container before redrawing, so entries from
        /// a building shown earlier don't carry over; DisplayProperties shows the unlock container
        /// again only for HqBase.
        /// </summary>
        void OnEnable()
        {
            UpgradeInfoEntries.ClearEntries();
            UpgradeUnlockEntries.ClearEntries();
            CostEntries.ClearEntries();

            UpgradeUnlockContainer.SetState(false);

            DisplayProperties();
        }

        /// <summary>
        /// Start by check the resource, call spend gem if not enought then start upgrade by calling PlayerOwnManagementHandler
        /// </summary>
        public void StartUpgrade()
        {
            // Two paths. When no building is under construction, the upgrade is started, paid with
            // resources or topped up with gems. When one is, the button instead offers to speed up
            // that construction with gems.
            if (!PlayerOwnManagementHandler.instance.IsContructing())
            {
                BuildingCommon buildingCommon = BuildingManager.instance.GetBuildingCommonFromVisual(BuildingManagementHandler.Instance.CurrentSelectedBuilding); //get old level settings
                BuildingConstant buildingConstant = Conf.Instance.GetBuildingConstant(buildingCommon.Type);
                BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData(buildingConstant.Type);
                // Level is the current level; UpgradeCost at that index is the price charged for
                // moving to the next level, the same index DisplayProperties uses for the cost it
                // shows.
                int nextLevel = buildingCommon.Level;

                // With enough resources the upgrade starts at once and the panel closes.
                if (CreateBuildingLogic.CheckIfEnoughResources(ClientCache.OwnPlayer, buildingConstant.UpgradeCost[nextLevel]))
                {
                    PlayerOwnManagementHandler.instance.StartUpgradeBuilding();
                    gameObject.SetState(false);
                }
                else
                {
                    // The missing amount is the cost minus what the player holds, using
                    // ResourceGroupConstant's subtraction; it is passed to the popup together with
                    // the gem amount that replaces it.
                    ResourceGroupConstant missingResources = buildingConstant.UpgradeCost[nextLevel] - ClientCache.OwnPlayer.GetResources();
                    int amount = GemCalculator.Instance.GetGemUpgradeUseGem(buildingCommon, ClientCache.OwnPlayer);
                    // Popup text is the localized template with BuildingName replaced by the
                    // selected building's name.
                    PopupContentLocalizationData popupLocalizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.CompensateMissingResourceUpgradeBuilding);
                    string content = popupLocalizationData.Content.ProcessConstantString(new Dictionary<string, string>()
                    {
                        {"BuildingName",  buildingLocalizationData.BuildingName}
                    });
                    // The callback captures amount, so the gems confirmed are the ones shown in
                    // the popup; it runs only if the player confirms, and only then does the panel
                    // close.
                    ShowCompensatePopupEvent popupEvent = new ShowCompensatePopupEvent(missingResources, content, amount, () =>
                    {
                        PlayerOwnManagementHandler.instance.ConfirmSpendGemUpgradeBuilding(amount);
                        gameObject.SetState(false);
                    });
                    Events.Fire(popupEvent);
                }
            }
            else
            {
                // Another building is under construction, so a speedup of that building is offered
                // instead of the upgrade.
                BuildingCommon constructingBuilding = PlayerOwnManagementHandler.instance.GetConstructingBuilding();
                BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData((BuildingType)constructingBuilding.Type);
                // The time is read once and used both for the cost shown and for the confirm call,
                // so the charge matches the price the player saw even if time passes before
                // confirming.
                System.DateTime timestamp = ServerTime.UtcNow;
                int cost = BuildingConstructionLogic.GetSpeedUpCost(constructingBuilding, timestamp);
                PopupContentLocalizationData popupLocalizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.SpeedupConstrucingBuilding);
                string content = popupLocalizationData.Content.ProcessConstantString(new Dictionary<string, string>()
                {
                    {"BuildingName",  buildingLocalizationData.BuildingName}
                });
                ShowSpendGemPopupEvent popupEvent = new ShowSpendGemPopupEvent(content, cost, () =>
                {
                    PlayerOwnManagementHandler.instance.ConfirmSpeedupConstructingBuilding(timestamp);
                    // Unlike the other confirm paths, this one leaves the panel open and redraws
                    // it after the speedup.
                    DisplayProperties();
                });
                Events.Fire(popupEvent);
            }
        }

        /// <summary>
        /// This button will show a popup asking to confirm to instant upgrade. Actual processing is in PlayerOwnManagementHandler
        /// </summary>
        public void InstantUpgrade()
        {
            BuildingCommon buildingCommon = BuildingManager.instance.GetBuildingCommonFromVisual(BuildingManagementHandler.Instance.CurrentSelectedBuilding); //get old level settings
            BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData((BuildingType)buildingCommon.Type);

            // Cost is computed once and captured by the callback, so ConfirmInstantUpgradeBuilding
            // receives the same figure the popup displayed.
            int gemCost = GemCalculator.Instance.GetGemInstantUpgrade(buildingCommon);
            PopupContentLocalizationData popupLocalizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.InstantCompleteBuilding);
            string content = popupLocalizationData.Content.ProcessConstantString(new Dictionary<string, string>()
            {
                {"BuildingName",  buildingLocalizationData.BuildingName}
            });
            ShowSpendGemPopupEvent popupEvent = new ShowSpendGemPopupEvent(content, gemCost, () =>
            {
                PlayerOwnManagementHandler.instance.ConfirmInstantUpgradeBuilding(gemCost);
                gameObject.SetState(false);
            });
            Events.Fire(popupEvent);
        }

        /// <summary>
        /// Update the displayer base on currently what is selected on the construction system
        /// </summary>
        private void DisplayProperties()
        {
            // Static labels are set first, even when no building is selected; PlayerLevelRequired
            // gets a default text here, which the HqBase branch replaces when its level check
            // fails.
            InstantLabel.text = LocalizationManager.Instance.UITexts.Instant;
            UpgradeLabel.text = LocalizationManager.Instance.UITexts.Upgrade;
            PlayerLevelRequired.text = LocalizationManager.Instance.UITexts.BuildingUpgradeUnlock;
            // Cost entries are not cleared here; only OnEnable clears them, and
            // CostEntries.Display refills them further down.
            UpgradeInfoEntries.ClearEntries();
            UpgradeUnlockEntries.ClearEntries();

            // If either manager or the selection is missing, nothing more is drawn, and the title,
            // icon and cost keep whatever they showed before.
            if (BuildingManagementHandler.Instance != null
                && BuildingManagementHandler.Instance.CurrentSelectedBuilding != null
                && BuildingManager.instance != null)
            {
                BuildingCommon buildingCommon = BuildingManager.instance.GetBuildingCommonFromVisual(BuildingManagementHandler.Instance.CurrentSelectedBuilding); //get old level settings
                BuildingConstant buildingConstant = Conf.Instance.GetBuildingConstant(buildingCommon.Type);
                BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData((BuildingType)buildingCommon.Type);
                int nextLevel = buildingCommon.Level;
                // Target level, clamped to the maximum: with a maximum of 10, level 4 gives 5 and
                // level 10 gives 10.
                int upgradeLevel = Mathf.Min(buildingCommon.Level + 1, buildingConstant.GetMaxUpgradeLevel());

                // At the maximum level the target equals the current level and the whole body is
                // skipped, so the stat and unlock lists stay empty after the clears above.
                if (nextLevel != upgradeLevel)
                {
                    string title = LocalizationManager.Instance.UITexts.BuildingUpgradeInfoTitle;
                    title = title.ProcessConstantString(new Dictionary<string, string>()
                    {
                        {"BuildingName", buildingLocalizationData.BuildingName},
                        {"Level", upgradeLevel.ToString()}
                    });
                    UpgradeTitleLabel.text = title;

                    //Common Stats (eg Max HP, Level etc)
                    if ((BuildingType) buildingCommon.Type != BuildingType.CannonMk2)
                        DisplayProperty(LocalizationManager.Instance.GenericBuilding.Health, LineIconType.Health, buildingConstant.MaxHealth[nextLevel], buildingConstant.MaxHealth[upgradeLevel]);

                    //Fixed display sequence
                    switch ((BuildingType) buildingCommon.Type)
                    {
                        // Most weapon cases show damage times fire rate, e.g. damage 20 at fire
                        // rate 1.5 gives 30, and the line's second value is the gain at the target
                        // level; CannonMk2 shows raw damage.
                        case BuildingType.CannonMk1:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage,
                                buildingConstant.Damage[nextLevel]*buildingConstant.FireRate[nextLevel],
                                buildingConstant.Damage[upgradeLevel]*buildingConstant.FireRate[upgradeLevel]);
                            break;
                        case BuildingType.Generator:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Shield, LineIconType.Shield, buildingConstant.ShieldHp[nextLevel],
                                buildingConstant.ShieldHp[upgradeLevel]);
                            break;
                        // Mines and collectors of the same resource share a case and show
                        // production rate, then capacity, with that resource's icon; the vault and
                        // storage cases below show capacity only.
                        case BuildingType.CreditMine:
                        case BuildingType.CreditCollector:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Credit, 
                                buildingConstant.CollectionRate[nextLevel], buildingConstant.CollectionRate[upgradeLevel]);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Credit,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.PlasticMine:
                        case BuildingType.PlasticCollector:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Plastic, 
                                buildingConstant.CollectionRate[nextLevel], buildingConstant.CollectionRate[upgradeLevel]);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Plastic,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.AlloyMine:
                        case BuildingType.AlloyCollector:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Alloy, 
                                buildingConstant.CollectionRate[nextLevel], buildingConstant.CollectionRate[upgradeLevel]);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Alloy,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.ExoMine:
                        case BuildingType.ExoCollector:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Production, LineIconType.Exo, 
                                buildingConstant.CollectionRate[nextLevel], buildingConstant.CollectionRate[upgradeLevel]);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Exo,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.CreditVault:
                        case BuildingType.CreditStorage:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Credit,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.PlasticVault:
                        case BuildingType.PlasticStorage:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Plastic,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.AlloyVault:
                        case BuildingType.AlloyStorage:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Alloy,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.ExoVault:
                        case BuildingType.ExoStorage:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.Exo,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        // Unit storage and barracks show their capacity with the unit capacity
                        // icon.
                        case BuildingType.UnitStorage:
                        case BuildingType.Barracks:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Capacity, LineIconType.UnitCapacity,
                                buildingConstant.Capacity[nextLevel], buildingConstant.Capacity[upgradeLevel]);
                            break;
                        case BuildingType.CannonMk2:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage,
                                buildingConstant.Damage[nextLevel], buildingConstant.Damage[upgradeLevel]);
                            break;
                        // Resource vault shows one capacity line per resource from VaultCapacity,
                        // then protection as a percent; the second value is the percentage-point
                        // gain, so 20 going to 25 shows 20% and 5%.
                        case BuildingType.ResourceVault:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Credit, LineIconType.Credit,
                                buildingConstant.VaultCapacity[nextLevel].Credit, buildingConstant.VaultCapacity[upgradeLevel].Credit);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Plastic, LineIconType.Plastic,
                                buildingConstant.VaultCapacity[nextLevel].Plastic, buildingConstant.VaultCapacity[upgradeLevel].Plastic);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Alloy, LineIconType.Alloy,
                                buildingConstant.VaultCapacity[nextLevel].Alloy, buildingConstant.VaultCapacity[upgradeLevel].Alloy);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Exo, LineIconType.Exo,
                                buildingConstant.VaultCapacity[nextLevel].Exo, buildingConstant.VaultCapacity[upgradeLevel].Exo);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Protection, LineIconType.VaultProtection,
                                buildingConstant.VaultPercentage[nextLevel].ToString("0") + "%", (buildingConstant.VaultPercentage[upgradeLevel] - buildingConstant.VaultPercentage[nextLevel]).ToString("0") + "%");
                            break;
                        case BuildingType.MissileSilo:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage,
                                buildingConstant.Damage[nextLevel]*buildingConstant.FireRate[nextLevel],
                                buildingConstant.Damage[upgradeLevel]*buildingConstant.FireRate[upgradeLevel]);
                            break;

                        // Production per hour is 3600 divided by the build time, truncated: 900
                        // seconds gives 4 and 1000 gives 3. It doesn't depend on the level, so it
                        // goes through the single-value overload with no next value.
                        case BuildingType.DroneBase:
                        case BuildingType.Drone:
                            DroneConstant healerConst = Conf.Instance.GetDroneConstant(DroneType.Healer);
                            DroneConstant scoutConst = Conf.Instance.GetDroneConstant(DroneType.Scout);
                            int healerProduced = (int)(3600f / healerConst.BuildTimeSeconds);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.HealerDroneProduction, LineIconType.HealDroneProduction, (float)healerProduced);
                            // Drone capacities come from the drone constants' MaxCount tables, not
                            // the building's tables, indexed by the building's current and target
                            // levels.
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.HealerDroneCapacity, LineIconType.HealDroneCapacity, healerConst.MaxCount[nextLevel], healerConst.MaxCount[upgradeLevel]);
                            int scoutProduced = (int)(3600f / scoutConst.BuildTimeSeconds);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.ScoutDroneProduction, LineIconType.ScoutDroneProduction, (float)scoutProduced);
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.ScoutDroneCapacity, LineIconType.ScoutDroneCapacity, scoutConst.MaxCount[nextLevel], scoutConst.MaxCount[upgradeLevel]);
                            break;

                        case BuildingType.PalletCannonMk1:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, buildingConstant.Damage[nextLevel]*buildingConstant.FireRate[nextLevel], buildingConstant.Damage[upgradeLevel]*buildingConstant.FireRate[upgradeLevel]);
                            break;

                        case BuildingType.PalletCannonMk2:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, buildingConstant.Damage[nextLevel]*buildingConstant.FireRate[nextLevel], buildingConstant.Damage[upgradeLevel]*buildingConstant.FireRate[upgradeLevel]);
                            break;

                        case BuildingType.GemMine:
                            // GemMine damage is also multiplied by ProjectileCount, a single value
                            // that is not indexed by level.
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, buildingConstant.Damage[nextLevel] * buildingConstant.FireRate[nextLevel] * buildingConstant.ProjectileCount, buildingConstant.Damage[upgradeLevel] * buildingConstant.FireRate[upgradeLevel] * buildingConstant.ProjectileCount);
                            break;

                        case BuildingType.DefendMissileSilo:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, buildingConstant.Damage[nextLevel] * buildingConstant.FireRate[nextLevel], buildingConstant.Damage[upgradeLevel] * buildingConstant.FireRate[upgradeLevel]);
                            break;
                        case BuildingType.MissileLauncher:
                            DisplayProperty(LocalizationManager.Instance.GenericBuilding.Damage, LineIconType.Damage, buildingConstant.Damage[nextLevel] * buildingConstant.FireRate[nextLevel], buildingConstant.Damage[upgradeLevel] * buildingConstant.FireRate[upgradeLevel]);
                            break;
                    }

                    // The XP index is clamped to the table's last entry: with 5 entries and level
                    // 7, XPReward[4] is used; the line has no next value.
                    int xpEarns = buildingConstant.XPReward[Mathf.Min(nextLevel, buildingConstant.XPReward.Length - 1)];
                    DisplayProperty(LocalizationManager.Instance.GenericBuilding.XP, LineIconType.XP, xpEarns.ToString("0"), "");

                    // Upgrade time in seconds at the current level index, formatted by
                    // TimeFormatter.
                    UpgradeTimeLabel.text = TimeFormatter.ConvertTimeSpan(System.TimeSpan.FromSeconds(buildingConstant.UpgradeTime[nextLevel]));

                    // Icon shows the building as it will look at the target level.
                    IconSprite.SetIcon((BuildingType) buildingCommon.Type, upgradeLevel);

                    // HqBase alone lists unlocks and is gated by player level; every other type is
                    // gated by planet level.
                    if ((BuildingType) buildingCommon.Type == BuildingType.HqBase)
                    {
                        PlanetConstant planetConstant = Conf.Instance.PlanetConstant;
                        if (nextLevel != upgradeLevel)
                        {
                            // A resource counts as unlocked when the planet's capacity for it is 0
                            // at the current level and positive at the target level.
                            CurrencyType[] resources = new CurrencyType[] {CurrencyType.Credit, CurrencyType.Plastic, CurrencyType.Alloy, CurrencyType.Exo};
                            foreach (CurrencyType resource in resources)
                            {
                                if (planetConstant.ResourceCapacity[nextLevel].GetResource(resource) == 0 && planetConstant.ResourceCapacity[upgradeLevel].GetResource(resource) > 0)
                                    DisplayUnlock(resource);
                            }

                            // Every BuildingType value is checked, including types without
                            // constants, which DisplayUnlockAtNextLevel treats as zero.
                            foreach (BuildingType buildingType in System.Enum.GetValues(typeof(BuildingType)))
                            {
                                DisplayUnlockAtNextLevel(buildingType, upgradeLevel);
                            }
                            UpgradeUnlockContainer.SetState(true);
                        }

                        // UpgradeLevelLimit indexed by player level is the highest building level
                        // allowed at that player level; the building can upgrade while its level
                        // is below that limit.
                        bool buildingUpgradable = buildingCommon.Level < buildingConstant.UpgradeLevelLimit[ClientCache.OwnPlayer.Level];
                        UpgradableContainer.SetState(buildingUpgradable);

                        LevelRequireContainer.SetState(!buildingUpgradable);
                        PlanetLevelRequireContainer.SetState(false);
                        PlayerLevelRequireContainer.SetState(!buildingUpgradable);
                        if (!buildingUpgradable)
                        {
                            // Finds the first player level whose limit equals the target level;
                            // e.g. limits {1,1,2,3} with target 2 give 2. If no entry matches
                            // exactly, the text shows 0.
                            int playerLevelNeededForUpgrade = 0;
                            for (int i = 0; i < buildingConstant.UpgradeLevelLimit.Length; i++)
                            {
                                if (upgradeLevel == buildingConstant.UpgradeLevelLimit[i])
                                {
                                    playerLevelNeededForUpgrade = i;
                                    break;
                                }
                            }
                            // Process takes the key and value as a pair array, unlike the
                            // dictionary form used for the title.
                            PlayerLevelRequired.text = LocalizationManager.Instance.UITexts.BuildingUpgradeRequirePlayerLevel.Process(new [] { "Level",playerLevelNeededForUpgrade.ToString()});
                        }
                    }
                    else
                    {
                        // Same check keyed by the planet level, cast to int for use as an index.
                        bool buildingUpgradable = buildingCommon.Level < buildingConstant.UpgradeLevelLimit[(int)ClientCache.OwnBuildingCommonPlanet.Level];
                        UpgradableContainer.SetState(buildingUpgradable);
                        LevelRequireContainer.SetState(!buildingUpgradable);

                        PlanetLevelRequireContainer.SetState(!buildingUpgradable);
                        PlayerLevelRequireContainer.SetState(false);
                        if (!buildingUpgradable)
                        {
                            // Same search as in the HqBase branch, run over planet levels.
                            int planetLevelNeededForUpgrade = 0;
                            for (int i = 0; i < buildingConstant.UpgradeLevelLimit.Length; i++)
                            {
                                if (upgradeLevel == buildingConstant.UpgradeLevelLimit[i])
                                {
                                    planetLevelNeededForUpgrade = i;
                                    break;
                                }
                            }
                            PlanetLevelRequired.text = LocalizationManager.Instance.UITexts.BuildingUpgradeRequirePlanetLevel.Process( new [] { "Level", planetLevelNeededForUpgrade.ToString()});
                        }
                    }

                    //Display Cost
                    CostEntries.Display(buildingConstant.UpgradeCost[nextLevel]);

                    //Display Instant Cost
                    int instantCost = GemCalculator.Instance.GetGemInstantUpgrade(buildingCommon);
                    // The instant gem cost is computed here for display, and InstantUpgrade
                    // computes it again when pressed.
                    InstantCostAmount.text = instantCost.ToString("0");
                    InstantIcon.SetIcon(CurrencyType.Gem);
                }
            }
        }

        /// <summary>
        /// Single-value line rounded to a whole number, with an empty next value; used for per-hour
        /// drone production.
        /// </summary>
        private void DisplayProperty(string name, LineIconType type, float value1)
        {
            DisplayProperty(name, type, value1.ToString("0"), string.Empty);
        }

        /// <summary>
        /// Shows the current value and the change to the target value, not the target itself: 100
        /// and 150 show 100 and 50.
        /// </summary>
        private void DisplayProperty(string name, LineIconType type, int value1, int value2)
        {
            DisplayProperty(name, type, value1.ToString("0"), (value2 - value1).ToString("0"));
        }

        /// <summary>
        /// Float version of the same; the "0" format rounds both values, so 12.4 and 13.6 show 12
        /// and a difference of 1.2 shows 1.
        /// </summary>
        private void DisplayProperty(string name, LineIconType type, float value1, float value2)
        {
            DisplayProperty(name, type, value1.ToString("0"), (value2 - value1).ToString("0"));
        }

        /// <summary>
        /// Every overload ends here; each call appends one line to UpgradeInfoEntries, so call
        /// order is display order.
        /// </summary>
        private void DisplayProperty(string name, LineIconType type, string value, string nextValue)
        {
            UpgradeInfoLineEntryData data = new UpgradeInfoLineEntryData()
            {
                Pre = name,
                Info = value,
                NextInfo = nextValue,
                Type = type
            };
            UpgradeInfoEntries.DisplayAdditional(data);
        }
        
        /// <summary>
        /// Shows how many more of a building type the target level allows than the level before it;
        /// e.g. limits of 2 at level 3 and 3 at level 4 give 1 extra for target 4.
        /// </summary>
        private void DisplayUnlockAtNextLevel(BuildingType type, int nextLevel)
        {
            BuildingConstant constant = null;
            // A failed lookup is swallowed so that the loop over all types in DisplayProperties
            // carries on; that type then counts as 0.
            try
            {
                constant = Conf.Instance.GetBuildingConstant(type);
            }
            catch (System.Exception)
            {
                //Missing building constants, do nothing as amount will be set to 0
            }

            int extraAmount = 0;
            // nextLevel > 0 keeps the lower index at 0 or above; at target 0, or without a limit
            // table, the amount stays 0.
            if (nextLevel > 0 && constant != null && constant.QuantityLevelLimit != null)
                extraAmount = constant.QuantityLevelLimit[nextLevel] - constant.QuantityLevelLimit[nextLevel - 1];
            DisplayUnlock(type, extraAmount);
        }


        private void DisplayUnlock(BuildingType type, int amount)
        {
            // Zero or negative amounts add no entry, so only types that gain slots are listed.
            if (amount > 0)
            {
                BuildingUpgradeUnlockEntryData data = new BuildingUpgradeUnlockEntryData
                {
                    Type = type,
                    Amount = amount,
                };
                UpgradeUnlockEntries.DisplayAdditional(data);
            }           
        }

        /// <summary>
        /// Resource unlocks carry no amount; the entry shows only the currency icon.
        /// </summary>
        private void DisplayUnlock(CurrencyType type)
        {
            ResourceUpgradeUnlockEntryData data = new ResourceUpgradeUnlockEntryData
            {
                Type = type,
            };
            UpgradeUnlockEntries.DisplayAdditional(data);
        }
    }
}
