/*
 * Builds the station's build state in code: its camera and gesture input, a building manager with
 * a prefab per building type, the building handlers, the selected building's action buttons, the
 * upgrade, research lab and unit windows, the player's info bar, the request subscribers, and the
 * galaxy map's home button that loads the build scene. BuildStationObjects is the entry point; it
 * fills BuildStateController's fields and calls the builders in an order that matters. The
 * research lab's buttons need the action container built first, and several click lambdas read the
 * static properties only at click time. Prefabs come from Resources.Load and get their components
 * added on the asset itself.
 */
using System;
using System.Linq;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.BuildingSystem.Building.BuildingComponents;
using LpClient.GameEvents.Subscribers;
using LpClient.GameEvents.Subscribers.Scene;
using LpClient.GameState;
using LpClient.GameState.BuildState;
using LpClient.GUI.SceneFlow;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.SceneHandlers;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace Example
{
    // The build state ("SpaceBodyBuild"): the own station with its building manager, the
    // building handlers and the station's subscribers, and the map's home button that enters it.
    public static partial class ExampleStart
    {
        // The layers of the building visuals (touched to select) and of their overlap detectors.
        public const int BuildingLayer = 9;
        /// <summary>
        /// Each layer is used in two places: BuildingLayer on every building prefab's root and in
        /// the handler's BuildingVisualLayer, and BuildingOverlapLayer on each overlap detector
        /// object and in both of its detection layers. Changing only one side of a pair breaks the
        /// match between them.
        /// </summary>
        public const int BuildingOverlapLayer = 10;

        // The building types the station shows with a prefab of their own (the town hall is the planet).
        static readonly BuildingType[] StationBuildingTypes =
        {
            BuildingType.Planet, BuildingType.CreditCollector, BuildingType.CreditStorage, BuildingType.Turret, BuildingType.Barracks, BuildingType.Headquarters, BuildingType.ResearchLab,
        };

        // The portal's button that opens the unit-training window.
        public static LpClient.UIRevamped.UnitTrain.UnitManageButton StationUnitButton { get; private set; }

        // The selected building's action buttons (the speed-up of a building under construction).
        public static LpClient.BuildingSystem.UI.BuildingAction.BuildingActionsContainer StationBuildingActions { get; private set; }

        // The station's building upgrade panel, closed: its upgrade button (StartUpgrade)
        // asks for gems in place of missing resources, or offers the speed-up of the building under
        // construction.
        public static LpClient.UIRevamped.BuildingUpgrade.BuildingUpgradeDisplayer BuildingUpgrade { get; private set; }

        // The research lab's window, closed: a row a unit type, each opening the unit upgrade window.
        public static LpClient.UIRevamped.ResearchLab.ResearchLabDisplayer ResearchLab { get; private set; }

        // The map's home button (a test presses it as a player does).
        public static GameObject StationHomeButton { get; private set; }

        /// <summary>
        /// Wires the build state's controller and the station's objects. The order of the builder
        /// calls matters, because StationUpgradeWindows reads StationBuildingActions and only
        /// BuildingActions sets it.
        /// </summary>
        static partial void BuildStationObjects(GameStateManager manager)
        {
            // A returning device holds its player's creation date in its saved data (the daily tasks
            // that the station's loading starts read it).
            var creationDateKey = LpClient.GameEvents.Subscribers.UserCreateConfirmSubscriber.PLAYER_CREATION_DATE_KEY;
            // Only a null or empty stored value is replaced; a date already present is kept. The
            // value written is the current UTC time minus 30 days, turned into a string by
            // DateTimeToStringConverter.
            if (string.IsNullOrEmpty(LpClient.Utility.Generic.PersistentData.LoadData<string>(creationDateKey)))
            {
                LpClient.Utility.Generic.PersistentData.SaveData(creationDateKey, Common.Logic.DateTimeToStringConverter.GetString(DateTime.UtcNow.AddDays(-30)));
            }
            // The controller is a component of the manager's BuildStateController object.
            // Camera.main is whichever camera is tagged MainCamera at this moment.
            var build = manager.BuildStateController.GetComponent<BuildStateController>();
            build.MainCamera = Camera.main;
            // The station scene's own gesture input, as the view's: the bounds it sets for a station or a
            // relic stay off the map's.
            build.CameraGestureInputHandler = new GameObject("BuildGestureInput").AddComponent<CameraGestureInputHandler>();
            // The UI root and the UI container are both new top-level objects. The container is
            // held inactive until every UI piece under it has been built.
            build.MainUiRoot = new GameObject("BuildUiRoot").transform;
            build.UiContainer = new GameObject("BuildUi");
            build.UiContainer.SetActive(false);

            // The build scene's container, shown only in the build state.
            var container = new GameObject("BuildContainer");
            container.SetActive(false);
            // SceneContainers holds this single container and nothing else.
            build.SceneContainers = new[] { container.transform };
            // The station's UI, shown with the build scene's container (as the view's is with its own).
            build.UiContainer.transform.SetParent(container.transform);
            // The building manager goes under the inactive container, so its Awake waits until the
            // build state shows the container.
            StationBuildingManager(container.transform);
            var handlerObject = Child(container, "BuildingManagementHandler");
            var handler = handlerObject.AddComponent<BuildingManagementHandler>();
            // Matches the layer set on every building prefab's root, so the handler's selection
            // looks at the building roots. The handler also shares the state's gesture input
            // handler.
            handler.BuildingVisualLayer = new UnityLayer { isEnabled = true, layer = BuildingLayer };
            handler.GestureHandler = build.CameraGestureInputHandler;
            var ownObject = Child(container, "PlayerOwnManagementHandler");
            var own = ownObject.AddComponent<PlayerOwnManagementHandler>();
            // The placement confirm UI sits in the build UI container and starts hidden.
            own.PlacementConfirmUI = Child(build.UiContainer, "PlacementConfirmUI").transform;
            own.PlacementConfirmUI.gameObject.SetActive(false);
            // Must run before StationUpgradeWindows, which adds the research lab's buttons to
            // StationBuildingActions.
            BuildingActions(Child(container, "PlayerOwnManageWorldSpaceUI"));
            StationUpgradeWindows(container);

            // BuildSceneStart is created inactive. It gets the daily reward button, the alliance
            // speed-up and the system containers, and only then is it activated and handed to the
            // controller.
            var start = Child(container, "BuildSceneStart");
            start.SetActive(false);
            var sceneStart = start.AddComponent<BuildSceneStart>();
            var dailyReward = Child(build.UiContainer, "DailyRewardButton").AddComponent<LpClient.GUI.DailyRewardUI.DailyRewardButton>();
            dailyReward.NewRewardContainer = Child(dailyReward.gameObject, "NewReward").transform;
            dailyReward.CurrencyIcon = Child(dailyReward.gameObject, "CurrencyIcon").AddComponent<LpClient.UIRevamped.Currency.CurrencyIcon>();
            // Both icons are given empty collections rather than null: an empty currency sprite
            // list and an empty chest icon array.
            dailyReward.CurrencyIcon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.Currency.CurrencyIcon.CurrencyIconSprite>();
            dailyReward.ChestIcon = Child(dailyReward.gameObject, "ChestIcon").AddComponent<LpClient.UIRevamped.ChestTypeIcons>();
            dailyReward.ChestIcon.ChestIcons = new LpClient.UIRevamped.ChestTypeIcons.EventChestRewardIcon[0];
            sceneStart.DailyRewardButton = dailyReward;
            // Its click list marks the day's reward viewed and opens the daily reward window.
            var dailyRewardClick = dailyReward.gameObject.AddComponent<UIButton>().onClick;
            dailyRewardClick.Add(new EventDelegate(dailyReward.SetRewardViewed));
            // DailyReward is read when the button is clicked, not now, so it only needs to be set
            // by then. SetRewardViewed sits first in the list and runs before the window opens.
            dailyRewardClick.Add(new EventDelegate(() => DailyReward.gameObject.SetActive(true)));
            // The speed-up object is inactive while its controller and button container are
            // assigned, and it is activated right after.
            var speedup = Child(build.UiContainer, "AllianceSpeedup");
            speedup.SetActive(false);
            speedup.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            sceneStart.AllianceSpeedupController = speedup.AddComponent<LpClient.BuildingSystem.UI.AllianceSpeedupController>();
            sceneStart.AllianceSpeedupController.speedUpButtonContainer = Child(speedup, "SpeedUpButton").transform;
            speedup.SetActive(true);
            // One PlayerSystems container and one StationSystems container, both in the build UI.
            sceneStart.PlayerSystems = new[] { Child(build.UiContainer, "PlayerSystems").transform };
            sceneStart.StationSystems = new[] { Child(build.UiContainer, "StationSystems").transform };
            build.SceneStarter = sceneStart;
            start.SetActive(true);

            UserInfo(container);

            // The portal's unit button: opens its unit-training window.
            var unitButton = Child(build.UiContainer, "UnitManageButton").AddComponent<LpClient.UIRevamped.UnitTrain.UnitManageButton>();
            // The unit button gets the unit-training window prefab built by UnitTrainPrefab and is
            // exposed as StationUnitButton.
            unitButton.UnitTrainDisplayerPrefab = UnitTrainPrefab();
            StationUnitButton = unitButton;
            StationActions(build, container);
            // Activated last, once all its children are wired. It still shows only while the build
            // container above it is active.
            build.UiContainer.SetActive(true);

            // The station's request senders, in the normal subscribers' group.
            var subscribers = Child(SubscribersManager.Instance.Normal, "StationSubscribers");
            // The three subscribers share one StationSubscribers object.
            subscribers.AddComponent<BuildingManagementSubscriber>();
            subscribers.AddComponent<UnitManagementSubscriber>();
            subscribers.AddComponent<SpendGemUISubscriber>();

            // The spend-gems confirmation that speed-ups ask for.
            var spendGem = (GameObject)Resources.Load("Prefabs/UI/SpendGemContainer");
            var spendGemDisplayer = spendGem.AddComponent<LpClient.UIRevamped.SpendGemDisplayer>();
            // The cost and free labels sit on their containers' own objects, so hiding a container
            // hides its label. AutoCenter starts with an empty rect array.
            spendGemDisplayer.MessageLabel = Child(spendGem, "Message").AddComponent<UILabel>();
            spendGemDisplayer.CostContainer = Child(spendGem, "Cost").transform;
            spendGemDisplayer.CostLabel = spendGemDisplayer.CostContainer.gameObject.AddComponent<UILabel>();
            spendGemDisplayer.FreeContainer = Child(spendGem, "Free").transform;
            spendGemDisplayer.FreeLabel = spendGemDisplayer.FreeContainer.gameObject.AddComponent<UILabel>();
            spendGemDisplayer.AutoCenter = spendGem.AddComponent<LpClient.GUI.Generic.AutoScripts.AutoCenterUIRects>();
            spendGemDisplayer.AutoCenter.Rects = new UIRect[0];
            UiPrefabs.Add(spendGem);

            // The map's home button: its click list selects the own planet, then its OnClick loads
            // the build scene.
            var map = manager.GalaxyMapStateController.GetComponent<LpClient.GameState.GalaxyMapState.GalaxyMapStateController>();
            // The home button goes into the galaxy map state's UI container, not into the build
            // UI.
            var home = Child(map.UiContainer, "HomeButton");
            StationHomeButton = home;
            // HomeButton is created inside the delegate's argument, so the click list targets that
            // very component on the same object.
            home.AddComponent<UIButton>().onClick.Add(new EventDelegate(home.AddComponent<HomeButton>().SetHomeGalaxyObject));
            // The scene name must match the build scene's name, SpaceBodyBuild, for the click to
            // enter the state this file builds.
            home.AddComponent<LpClient.GUI.SceneFlow.LoadSceneOnClickGUI>().scene = new UnityScene { sceneName = "SpaceBodyBuild" };
        }

        // The station's building manager with its planet and building prefabs, under the given
        // container (active with it). The build and view states each hold one.
        public static BuildingManager StationBuildingManager(Transform container)
        {
            // Created inactive and parented before BuildingManager is added, so its Awake runs
            // only after the prefabs are assigned and the container is active.
            var managerObject = new GameObject("BuildingManager");
            managerObject.SetActive(false);
            managerObject.transform.SetParent(container);
            var manager = managerObject.AddComponent<BuildingManager>();
            manager.BuildingVisualContainer = Child(managerObject, "BuildingVisuals").transform;
            // The town hall prefab serves as the planet. The bots and overseer planets each get a
            // building type of their own.
            manager.PlanetPrefab = BuildingPrefab(BuildingType.BuildingTownHall).transform;
            manager.BotsPlanetPrefab = BuildingPrefab(BuildingType.BuildingBotsMiniHomeworld).transform;
            manager.OverseerPlanetPrefab = BuildingPrefab(BuildingType.BuildingGladiatorUpgradeMachine).transform;
            // The completed bots lab reuses the overseer planet's transform instead of loading a
            // prefab of its own.
            manager.CompletedBotsLabPrefab = manager.OverseerPlanetPrefab;
            // One prefab per entry of StationBuildingTypes, in the same order: index 0 is the
            // Planet prefab and index 3 the Turret prefab.
            manager.BuildingVisualPrefabArray = StationBuildingTypes.Select(type => BuildingPrefab(type).transform).ToArray();
            managerObject.SetActive(true);
            return manager;
        }

        // A building's prefab: its properties and construction, graphic, border, construction
        // graphic, overlap detector, upgrade marker and timer; collectors also collect.
        static GameObject BuildingPrefab(BuildingType type)
        {
            // The path is the folder plus the enum's name; for example, BuildingType.Turret loads
            // Prefabs/Buildings/Turret. If the asset is missing, the cast gives null and the next
            // line throws.
            var prefab = (GameObject)Resources.Load("Prefabs/Buildings/" + type);
            prefab.layer = BuildingLayer;
            // The root's layer and its BoxCollider2D make the building itself the touch target on
            // BuildingLayer.
            prefab.AddComponent<BoxCollider2D>();
            var graphic = Child(prefab, "Graphic");
            var border = Child(prefab, "Border").AddComponent<BuildingBorder>();
            border.borderSprite = Child(border.gameObject, "BorderSprite").transform;
            border.borderMask = Child(border.gameObject, "BorderMask").transform;
            var construction = Child(prefab, "UnderContructionGraphic");
            // The construction graphic starts hidden. BuildingConstruction receives both it and
            // the normal graphic below.
            construction.SetActive(false);
            var detectorObject = Child(prefab, "OverlapDetector");
            // The detector object gets its own layer and its own BoxCollider2D, which becomes
            // OverlapDetectCollider and is separate from the root's collider. Both of its
            // detection layers are the overlap layer.
            detectorObject.layer = BuildingOverlapLayer;
            var detector = detectorObject.AddComponent<BuildingOverlapDetector>();
            detector.DetectionLayer = new UnityLayer { isEnabled = true, layer = BuildingOverlapLayer };
            detector.DetectionBorderLayer = new UnityLayer { isEnabled = true, layer = BuildingOverlapLayer };
            var properties = prefab.AddComponent<BuildingProperties>();
            properties.Type = type;
            properties.BuildingGraphic = graphic.transform;
            // LevelGraphics has exactly one entry: the Level child of the graphic.
            properties.LevelGraphics = new[] { Child(graphic, "Level").transform };
            properties.OverlapDetectCollider = detectorObject.AddComponent<BoxCollider2D>();
            // Every building gets the shared UpgradableStatus prefab as its upgradable marker.
            prefab.AddComponent<BuildingUpgradableStatus>().UpgradablePrefab = (GameObject)Resources.Load("Prefabs/Buildings/UpgradableStatus");
            var buildingConstruction = prefab.AddComponent<BuildingConstruction>();
            buildingConstruction.buildingGraphic = graphic.transform;
            buildingConstruction.constructingGraphic = construction.transform;
            buildingConstruction.TimerDisplayPrefab = TimerPrefab().transform;
            // Only three types get extras: the barracks a unit training timer, the research lab a
            // Shield child and a research timer, and the credit collector its popup, amount texts
            // and particle.
            if (type == BuildingType.Barracks)
            {
                prefab.AddComponent<UnitTrainProgress>().TimerDisplayPrefab = TimerPrefab().transform;
            }
            if (type == BuildingType.ResearchLab)
            {
                Child(prefab, "Shield");
                prefab.AddComponent<ResearchLabProgress>().TimerDisplayPrefab = TimerPrefab().transform;
            }
            if (type == BuildingType.CreditCollector)
            {
                var collector = prefab.AddComponent<ResourceCollector>();
                collector.CollectionPopupPrefab = CollectionPopupPrefab();
                // The normal and bonus amounts use two different prefabs, loaded by the names
                // AmountCollected and BonusAmountCollected.
                collector.AmountCollectedPrefab = AmountCollectedPrefab("AmountCollected");
                collector.BonusAmountCollectedPrefab = AmountCollectedPrefab("BonusAmountCollected");
                collector.CollectingParticlePrefab = CollectingParticlePrefab();
            }
            return prefab;
        }

        // The selected building's action buttons, following it in the station's world-space UI: info,
        // speed-up of a construction, the portal's and research lab's buttons and the upgrade button.
        static void BuildingActions(GameObject worldSpaceUi)
        {
            var actionsObject = Child(worldSpaceUi, "BuildingActions");
            // Kept inactive while the follower, offsetter and buttons are set, then activated and
            // stored in StationBuildingActions.
            actionsObject.SetActive(false);
            var actions = actionsObject.AddComponent<LpClient.BuildingSystem.UI.BuildingAction.BuildingActionsContainer>();
            actions.follower = actionsObject.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            // Kept active with nothing selected, so that the container shows the next selection's buttons.
            actions.follower.KeepObjectActiveIfTargetIsNull = true;
            // The offsetter's target is the Offset child. The buttons below are siblings of that
            // child, not its children.
            actions.offseter = actionsObject.AddComponent<LpClient.WorldSpaceUI.BuildingFollowingOffseter>();
            actions.offseter.target = Child(actionsObject, "Offset").transform;
            actions.InfoButton = Child(actionsObject, "InfoButton").transform;
            actions.SpeedUpButton = Child(actionsObject, "SpeedUpButton").transform;
            actions.SpeedUpButton.gameObject.AddComponent<LpClient.UIRevamped.BuildingUpgrade.BuildingUpgradeSpeedUpButton>();
            actions.BarrackManageButton = Child(actionsObject, "BarrackManageButton").transform;
            actions.ResearchLabButton = Child(actionsObject, "ResearchLabButton").transform;
            actions.UnitTrainSpeedupButton = Child(actionsObject, "UnitTrainSpeedupButton").transform;
            actions.ResearchSpeedupButton = Child(actionsObject, "ResearchSpeedupButton").transform;
            actions.UpgradeButton = Child(actionsObject, "UpgradeButton").transform;
            // Its click list opens the upgrade panel, which shows the selected building.
            actions.UpgradeButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => BuildingUpgrade.gameObject.SetActive(true)));
            // The upgrade lambda reads BuildingUpgrade only when clicked. StationUpgradeWindows
            // sets it after this method returns.
            actionsObject.SetActive(true);
            StationBuildingActions = actions;
        }

        // The station's windows, closed until opened: the building upgrade panel (title, icon, the
        // level's stats, unlocks, cost, time, instant cost and the level requirements), the research
        // lab's window and the unit upgrade window; the research lab's buttons open them.
        static void StationUpgradeWindows(GameObject container)
        {
            var upgrade = Child(container, "BuildingUpgrade");
            // All three windows are created inactive and stay that way here; buttons activate them
            // later.
            upgrade.SetActive(false);
            var panel = upgrade.AddComponent<LpClient.UIRevamped.BuildingUpgrade.BuildingUpgradeDisplayer>();
            panel.UpgradeTitleLabel = Child(upgrade, "Title").AddComponent<UILabel>();
            panel.IconSprite = Child(upgrade, "Icon").AddComponent<LpClient.UIRevamped.BuildingIcon>();
            // One icon entry per BuildingType value, each with only its Type set. Enum.GetValues
            // lists the values in ascending order of their underlying numbers.
            panel.IconSprite.Sprites = Enum.GetValues(typeof(BuildingType)).Cast<BuildingType>()
                .Select(type => new LpClient.UIRevamped.BuildingIcon.BuildingIconSprite { Type = type }).ToList();
            panel.IconSprite.Sprites3D = new System.Collections.Generic.List<LpClient.UIRevamped.BuildingIcon.BuildingIcon3D>();
            panel.IconSprite.Sprite = Child(panel.IconSprite.gameObject, "Sprite").AddComponent<UI2DSprite>();
            panel.IconSprite.SpriteMasked = Child(panel.IconSprite.gameObject, "SpriteMasked").AddComponent<UI2DSprite>();
            panel.IconSprite.SpriteMaskedBottom = Child(panel.IconSprite.gameObject, "SpriteMaskedBottom").AddComponent<UI2DSprite>();
            panel.UpgradeInfoEntries = UpgradeInfoList(upgrade);
            panel.UpgradeUnlockContainer = Child(upgrade, "UpgradeUnlock").transform;
            // Unlocks use a TableEntries grid, while the stat lines use a ListEntries list.
            panel.UpgradeUnlockEntries = Child(panel.UpgradeUnlockContainer.gameObject, "Entries").AddComponent<LpClient.GUI.Generic.CollectionEntries.TableEntries>();
            panel.CostEntries = CurrencyGroup(upgrade, "Cost");
            panel.UpgradeTimeLabel = Child(upgrade, "UpgradeTime").AddComponent<UILabel>();
            panel.InstantLabel = Child(upgrade, "InstantLabel").AddComponent<UILabel>();
            panel.UpgradeLabel = Child(upgrade, "UpgradeLabel").AddComponent<UILabel>();
            // The panel's upgrade button calls StartUpgrade on the panel itself.
            Child(upgrade, "UpgradeButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(panel.StartUpgrade));
            panel.InstantCostAmount = Child(upgrade, "InstantCost").AddComponent<UILabel>();
            panel.InstantIcon = CurrencyIcon(upgrade, "InstantIcon");
            panel.UpgradableContainer = Child(upgrade, "Upgradable").transform;
            panel.LevelRequireContainer = Child(upgrade, "LevelRequire").transform;
            // The planet and player level requirements are two containers under LevelRequire, each
            // with a label on its own object.
            panel.PlanetLevelRequireContainer = Child(panel.LevelRequireContainer.gameObject, "PlanetLevelRequire").transform;
            panel.PlanetLevelRequired = panel.PlanetLevelRequireContainer.gameObject.AddComponent<UILabel>();
            panel.PlayerLevelRequireContainer = Child(panel.LevelRequireContainer.gameObject, "PlayerLevelRequire").transform;
            panel.PlayerLevelRequired = panel.PlayerLevelRequireContainer.gameObject.AddComponent<UILabel>();
            BuildingUpgrade = panel;

            var unitUpgrade = Child(container, "UnitUpgrade");
            unitUpgrade.SetActive(false);
            // The unit upgrade window gets no static property; it is reached through
            // ResearchLab.UpgradeDisplayer.
            var window = unitUpgrade.AddComponent<LpClient.UIRevamped.UnitUpgrade.UnitUpgradeDisplayer>();
            window.Name = Child(unitUpgrade, "Name").AddComponent<UILabel>();
            window.IconSprite = UnitIcon(unitUpgrade);
            window.UpgradeInfoEntries = UpgradeInfoList(unitUpgrade);
            window.CostEntries = CurrencyGroup(unitUpgrade, "Cost");
            window.UpgradeTimeLabel = Child(unitUpgrade, "UpgradeTime").AddComponent<UILabel>();
            window.InstantUpgradeCost = Child(unitUpgrade, "InstantCost").AddComponent<UILabel>();
            window.InstantIcon = CurrencyIcon(unitUpgrade, "InstantIcon");
            window.InstantLabel = Child(unitUpgrade, "InstantLabel").AddComponent<UILabel>();
            window.UpgradeLabel = Child(unitUpgrade, "UpgradeLabel").AddComponent<UILabel>();
            Child(unitUpgrade, "UpgradeButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(window.StartUpgrade));

            var lab = Child(container, "ResearchLab");
            lab.SetActive(false);
            // ResearchLab is assigned before its fields are filled. Its object stays inactive, so
            // its Awake has not run yet.
            ResearchLab = lab.AddComponent<LpClient.UIRevamped.ResearchLab.ResearchLabDisplayer>();
            ResearchLab.HeaderLabel = Child(lab, "Header").AddComponent<UILabel>();
            ResearchLab.UpgradeDisplayer = window;
            ResearchLab.ResearchEntries = Child(lab, "ResearchEntries").AddComponent<LpClient.GUI.Generic.CollectionEntries.TableEntries>();
            var entryObject = (GameObject)Resources.Load("Prefabs/UI/ResearchLabUnitEntry");
            var entry = entryObject.AddComponent<LpClient.UIRevamped.ResearchLab.ResearchLabUnitEntry>();
            entry.UnitName = Child(entryObject, "Name").AddComponent<UILabel>();
            entry.Icon = UnitIcon(entryObject);
            entry.Cost = CurrencyGroup(entryObject, "Cost");
            entry.PlanetLevelRequired = Child(entryObject, "PlanetLevelRequired").AddComponent<UILabel>();
            entry.ResearchLabLevelRequired = Child(entryObject, "ResearchLabLevelRequired").AddComponent<UILabel>();
            entry.MaxLevelReached = Child(entryObject, "MaxLevelReached").AddComponent<UILabel>();
            entry.UpgradaleContainer = Child(entryObject, "Upgradable").transform;
            entry.UpgradingContainer = Child(entryObject, "Upgrading").transform;
            entry.UpgradingLabel = entry.UpgradingContainer.gameObject.AddComponent<UILabel>();
            entry.UpgradeButton = Child(entryObject, "UpgradeButton").AddComponent<UIButton>();
            // Each unit row's upgrade button calls ShowUnitUpgrade on that row.
            entry.UpgradeButton.onClick.Add(new EventDelegate(entry.ShowUnitUpgrade));
            ResearchLab.ResearchEntries.EntryPrefab = entryObject;

            // The selected lab's buttons: its lab button opens the window, its speed-up button speeds up
            // the running upgrade.
            StationBuildingActions.ResearchLabButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => LpClient.Utility.GameObjectUtilsExtension.SetState(ResearchLab, true)));
            // Both lab buttons attach to StationBuildingActions, which is why BuildingActions runs
            // first. The lab button passes ResearchLab to SetState only at click time.
            StationBuildingActions.ResearchSpeedupButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(ResearchLab.SpeedupCurrentUpgrade));
        }

        // A list of an upgrade's stat lines, each its name, value, increase (with its sign) and icon.
        static LpClient.GUI.Generic.CollectionEntries.ListEntries UpgradeInfoList(GameObject parent)
        {
            // Loads the UpgradeInfoLineEntry prefab as the row for the list. The building upgrade
            // panel and the unit upgrade window both call this.
            var list = Child(parent, "UpgradeInfoEntries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            var entryObject = (GameObject)Resources.Load("Prefabs/UI/UpgradeInfoLineEntry");
            var entry = entryObject.AddComponent<LpClient.UIRevamped.UpgradeInfoLineEntry>();
            entry.PreLabel = Child(entryObject, "Pre").AddComponent<UILabel>();
            entry.InfoLabel = Child(entryObject, "Info").AddComponent<UILabel>();
            entry.NextValueLabel = Child(entryObject, "NextValue").AddComponent<UILabel>();
            entry.IncreaseSign = Child(entryObject, "IncreaseSign").transform;
            entry.Icon = Child(entryObject, "Icon").AddComponent<LpClient.UIRevamped.LineIcon>();
            entry.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.LineIcon.LineIconSprite>();
            // The line icon starts with an empty sprite list and draws through a UI2DSprite on its
            // own object.
            entry.Icon.Sprite = entry.Icon.gameObject.AddComponent<UI2DSprite>();
            list.EntryPrefab = entryObject;
            return list;
        }

        // A cost's currencies, a currency entry (icon and amount) each.
        static LpClient.UIRevamped.Currency.CurrencyGroupDisplayer CurrencyGroup(GameObject parent, string name)
        {
            // The group's CurrencyEntries list is a child named Entries, with CurrencyInfoEntry as
            // its row prefab.
            var group = Child(parent, name).AddComponent<LpClient.UIRevamped.Currency.CurrencyGroupDisplayer>();
            group.CurrencyEntries = Child(group.gameObject, "Entries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            var entryObject = (GameObject)Resources.Load("Prefabs/UI/CurrencyInfoEntry");
            var entry = entryObject.AddComponent<LpClient.UIRevamped.Currency.CurrencyInfoEntry>();
            entry.Icon = CurrencyIcon(entryObject, "Icon");
            entry.AmountLabel = Child(entryObject, "Amount").AddComponent<UILabel>();
            group.CurrencyEntries.EntryPrefab = entryObject;
            return group;
        }

        /// <summary>
        /// A currency icon on a named child, with an empty sprite list and a UI2DSprite on the same
        /// object.
        /// </summary>
        static LpClient.UIRevamped.Currency.CurrencyIcon CurrencyIcon(GameObject parent, string name)
        {
            var icon = Child(parent, name).AddComponent<LpClient.UIRevamped.Currency.CurrencyIcon>();
            icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.Currency.CurrencyIcon.CurrencyIconSprite>();
            icon.Sprite = icon.gameObject.AddComponent<UI2DSprite>();
            return icon;
        }

        // An alliance station's icon (its sprite and masked sprite), in the station info window, the
        // station build menu's rows and the raid reward rows.
        static LpClient.UIRevamped.StationBuildingIcon StationBuildingIcon(GameObject parent, string name)
        {
            // The sprite and the masked sprite are children of the icon, and both sprite lists
            // start empty.
            var icon = Child(parent, name).AddComponent<LpClient.UIRevamped.StationBuildingIcon>();
            icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.StationBuildingIcon.StationBuildingIconSprite>();
            icon.Sprites3D = new System.Collections.Generic.List<LpClient.UIRevamped.StationBuildingIcon.StationIcon3D>();
            icon.Sprite = Child(icon.gameObject, "Sprite").AddComponent<UI2DSprite>();
            icon.SpriteMasked = Child(icon.gameObject, "SpriteMasked").AddComponent<UI2DSprite>();
            return icon;
        }

        /// <summary>
        /// The child is always named Icon. It gets an empty sprite list and a UI2DSprite on the
        /// same object.
        /// </summary>
        static LpClient.UIRevamped.UnitIcon UnitIcon(GameObject parent)
        {
            var icon = Child(parent, "Icon").AddComponent<LpClient.UIRevamped.UnitIcon>();
            icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.UnitIcon.UnitIconSprite>();
            icon.Sprite = icon.gameObject.AddComponent<UI2DSprite>();
            return icon;
        }

        // The player's info bar in the station's scene: level, name, alliance, gems and the resource
        // bars (where gathered resources fly to), shown anew in the build state.
        static void UserInfo(GameObject container, bool resourcesFlyHere = true)
        {
            var info = Child(container, "UserInfo");
            // Inactive while UserInfoDisplayer and ResourceInfoDisplayer get their fields, then
            // activated. The parent passed in is the build container, so the bar shows along with
            // the build state.
            info.SetActive(false);
            var user = info.AddComponent<LpClient.UIRevamped.UserInfoDisplayer>();
            user.UserLevelLabel = Child(info, "Level").AddComponent<UILabel>();
            user.UserXPFilledSprite = Child(info, "XP").AddComponent<UISprite>();
            user.UserNameLabel = Child(info, "Name").AddComponent<UILabel>();
            user.UserAllianceLabel = Child(info, "Alliance").AddComponent<UILabel>();
            user.AllianceCreditAmountLabel = Child(info, "AllianceCredit").AddComponent<UILabel>();
            // The alliance credit bar goes through ResourceBarEntry on a child of the info bar,
            // the same builder that prepares the resource bar prefab.
            user.AllianceCreditBarEntry = ResourceBarEntry(Child(info, "AllianceCreditBar"));
            user.AchievementPointContainer = Child(info, "AchievementPoints").transform;
            user.AchivementPointLabel = user.AchievementPointContainer.gameObject.AddComponent<UILabel>();
            user.ExplainBadge = Child(info, "ExplainBadge").AddComponent<UILabel>();
            user.ExplainAchievementPoint = Child(info, "ExplainAchievementPoint").AddComponent<UILabel>();
            var bars = Child(info, "ResourceBar");
            var resources = bars.AddComponent<LpClient.UIRevamped.ResourceInfoDisplayer>();
            resources.ResourceBarsEntries = Child(bars, "ResourceBars").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            var entry = (GameObject)Resources.Load("Prefabs/UI/ResourceBarEntry");
            ResourceBarEntry(entry);
            resources.ResourceBarsEntries.EntryPrefab = entry;
            resources.GemAmountContainer = Child(bars, "GemAmount").transform;
            resources.GemAmountLabel = resources.GemAmountContainer.gameObject.AddComponent<UILabel>();
            // The gem display: its click list opens the gem shop, as the client opens it.
            resources.GemAmountContainer.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => LpClient.UIRevamped.UserInfoDisplayer.Instance.GemShop.gameObject.SetActive(true)));
            resources.AllianceCreditAmountContainer = Child(bars, "AllianceCreditAmount").transform;
            // Here resourcesFlyHere is true by default and in the single call above, so the bars
            // get a ResourceBarPositionSolver.
            if (resourcesFlyHere)
            {
                bars.AddComponent<LpClient.ResourceBarPositionSolver>();
            }
            user.ResourceInfoDisplayer = resources;
            info.SetActive(true);
        }

        static LpClient.UIRevamped.ResourceBar.ResourceBarEntry ResourceBarEntry(GameObject entryObject)
        {
            // Shared by the alliance credit bar and the resource bar prefab: an icon, the amount,
            // max and protected labels, and a BarScaleInstaFill whose graphic is its Fill child.
            var entry = entryObject.AddComponent<LpClient.UIRevamped.ResourceBar.ResourceBarEntry>();
            entry.Icon = Child(entryObject, "Icon").AddComponent<LpClient.UIRevamped.Currency.CurrencyIcon>();
            entry.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.Currency.CurrencyIcon.CurrencyIconSprite>();
            entry.AmountLabel = Child(entryObject, "Amount").AddComponent<UILabel>();
            entry.MaxLabel = Child(entryObject, "Max").AddComponent<UILabel>();
            entry.ProtetedLabel = Child(entryObject, "Protected").AddComponent<UILabel>();
            var bar = Child(entryObject, "Bar").AddComponent<LpClient.UIRevamped._Generic.BarScaleInstaFill>();
            bar.BarGraphic = Child(bar.gameObject, "Fill").AddComponent<UI2DSprite>();
            entry.Bar = bar;
            return entry;
        }

        // The unit-training window: a row a trainable type, the queue's count, limit and timer,
        // the speed-up button and the clear-units confirmation texts.
        static GameObject UnitTrainPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/UnitTrainContainer");
            var window = prefab.AddComponent<LpClient.UIRevamped.UnitTrain.UnitTrainDisplayer>();
            window.UnitTrainEntries = new System.Collections.Generic.List<LpClient.UIRevamped.UnitTrain.UnitTrainEntry>();
            // One row per entry of UnitTrainDisplayer.UnitTypes, named after the type and added in
            // that order, so UnitTrainEntries[i] belongs to UnitTypes[i].
            foreach (var type in LpClient.UIRevamped.UnitTrain.UnitTrainDisplayer.UnitTypes)
            {
                var row = Child(prefab, type.ToString()).AddComponent<LpClient.UIRevamped.UnitTrain.UnitTrainEntry>();
                row.Icon = Child(row.gameObject, "Icon").AddComponent<LpClient.UIRevamped.UnitIcon>();
                row.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.UnitIcon.UnitIconSprite>();
                row.Icon.Sprite = row.Icon.gameObject.AddComponent<UI2DSprite>();
                row.ShadowIcon = Child(row.gameObject, "ShadowIcon").AddComponent<LpClient.UIRevamped.UnitIcon>();
                row.ShadowIcon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.UnitIcon.UnitIconSprite>();
                row.ShadowIcon.Sprite = row.ShadowIcon.gameObject.AddComponent<UI2DSprite>();
                row.Count = Child(row.gameObject, "Count").AddComponent<UILabel>();
                row.Total = Child(row.gameObject, "Total").AddComponent<UILabel>();
                row.TrainButton = Child(row.gameObject, "TrainButton").AddComponent<UIButton>();
                // TrainButtonIcon is a second UIButton, separate from TrainButton.
                row.TrainButtonIcon = Child(row.gameObject, "TrainButtonIcon").AddComponent<UIButton>();
                row.Cost = Child(row.gameObject, "Cost").AddComponent<UILabel>();
                row.Time = Child(row.gameObject, "Time").AddComponent<UILabel>();
                row.LevelRequiredContainer = Child(row.gameObject, "LevelRequired").transform;
                row.LevelRequired = row.LevelRequiredContainer.gameObject.AddComponent<UILabel>();
                row.UnlockedContainer = Child(row.gameObject, "Unlocked").transform;
                row.UnitName = Child(row.gameObject, "Name").AddComponent<UILabel>();
                window.UnitTrainEntries.Add(row);
            }
            window.HeaderLabel = Child(prefab, "Header").AddComponent<UILabel>();
            window.ClearUnitMessage = Child(prefab, "ClearUnitMessage").AddComponent<UILabel>();
            window.ClearUnitOk = Child(prefab, "ClearUnitOk").AddComponent<UILabel>();
            window.ClearUnitCancel = Child(prefab, "ClearUnitCancel").AddComponent<UILabel>();
            window.CountLabel = Child(prefab, "Count").AddComponent<UILabel>();
            window.LimitLabel = Child(prefab, "Limit").AddComponent<UILabel>();
            // The queue timer's text mesh comes from Text on its Time child, the same way the
            // building timers get theirs.
            window.TimerDisplay = Child(prefab, "Timer").AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay>();
            window.TimerDisplay.TextMesh = Text(window.TimerDisplay.gameObject, "Time");
            window.SpeedupButton = Child(prefab, "SpeedupButton").AddComponent<UIButton>();
            return prefab;
        }

        static GameObject TimerPrefab()
        {
            // The building timer prefab gets a TransformFollowing and a TimerDisplay whose
            // TextMesh is on the Time child.
            var prefab = (GameObject)Resources.Load("Prefabs/Buildings/TimerDisplay");
            prefab.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            var timer = prefab.AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay>();
            timer.TextMesh = Text(prefab, "Time");
            return prefab;
        }

        static GameObject CollectionPopupPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Buildings/ResourceCollectionPopup");
            prefab.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            var popup = prefab.AddComponent<LpClient.BuildingSystem.UI.ResourceCollectionPopup>();
            // The collection popup uses Unity UI's Button and Image, not the NGUI UIButton and
            // UI2DSprite used elsewhere.
            popup.button = Child(prefab, "Button").AddComponent<UnityEngine.UI.Button>();
            popup.ButtonDiagonal = Child(prefab, "ButtonDiagonal").AddComponent<UnityEngine.UI.Button>();
            popup.Icon = Child(prefab, "Icon").AddComponent<LpClient.UIRevamped.Currency.CurrencyIcon>();
            popup.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.Currency.CurrencyIcon.CurrencyIconSprite>();
            popup.Icon.SpriteImage = popup.Icon.gameObject.AddComponent<UnityEngine.UI.Image>();
            popup.Background = Child(prefab, "Background").AddComponent<UnityEngine.UI.Image>();
            return prefab;
        }

        static GameObject AmountCollectedPrefab(string name)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Buildings/" + name);
            prefab.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            var amount = prefab.AddComponent<LpClient.Effects.AmountCollected>();
            amount.TextMesh = Text(prefab, "Amount");
            // The Renderer is the MeshRenderer on the text mesh's own object; GetComponent returns
            // null if that object has none.
            amount.Renderer = amount.TextMesh.GetComponent<MeshRenderer>();
            return prefab;
        }

        // A collected currency's icon flying to its resource bar.
        static GameObject CollectingParticlePrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Buildings/CollectingParticle");
            var bezier = prefab.AddComponent<LpClient.Effects.Bezier>();
            // Velocity rises linearly from 0 to 1 over the flight. Alpha and size run from 1 to 1,
            // so they stay constant.
            bezier.VelocityCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            bezier.AlphaCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
            bezier.SizeCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
            bezier.BezierPointDistance = 0.5f;
            // One animation child per currency: credit, plastic, alloy, exo and gem. The
            // CollectionEffect on the root then points at this CurrencyAnimation.
            var animation = Child(prefab, "CurrencyIcon").AddComponent<LpClient.Effects.CurrencyAnimation>();
            animation.CreditAnimation = Child(animation.gameObject, "Credit");
            animation.PlasticAnimation = Child(animation.gameObject, "Plastic");
            animation.AlloyAnimation = Child(animation.gameObject, "Alloy");
            animation.ExoAnimation = Child(animation.gameObject, "Exo");
            animation.GemAnimation = Child(animation.gameObject, "Gem");
            prefab.AddComponent<LpClient.Effects.CollectionEffect>().CurrencyIcon = animation;
            return prefab;
        }
    }
}
