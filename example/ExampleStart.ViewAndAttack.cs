using System.Linq;
using LpClient.GameState;
using LpClient.GameState.AttackState;
using LpClient.GameState.ViewState;
using UnityEngine;

namespace Example
{
    // The view of another station ("SpaceBodyView") with its scene start, and the map's view button.
    public static partial class ExampleStart
    {
        static partial void BuildViewAndAttackObjects(GameStateManager manager)
        {
            BuildView(manager);
            BuildAttack(manager);
            // The debug check of the player's resources against the server's after a battle, off.
            var validator = new GameObject("ClientServerValidator").AddComponent<LpClient.Network.Tests.ClientServerValidator>();
            validator.SubCodesToHandle = new Common.NetworkCodes.MessageSubCode[0];
            // The own station shows its drone building and portal too.
            var station = manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneContainers[0]
                .Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            station.BuildingVisualPrefabArray = station.BuildingVisualPrefabArray
                .Concat(new[] { BuildingPrefab(CommonData.TypeEnums.BuildingType.Drone).transform, BuildingPrefab(CommonData.TypeEnums.BuildingType.Portal).transform })
                .ToArray();
            BuildMapViewButton(manager.GalaxyMapStateController.GetComponent<LpClient.GameState.GalaxyMapState.GalaxyMapStateController>().UiContainer);
        }

        // The view state's scene: its container with the scene start, the persistent container that
        // stays while attacking, its camera input and UI root.
        static void BuildView(GameStateManager manager)
        {
            var view = manager.ViewStateController.GetComponent<ViewStateController>();
            view.MainCamera = Camera.main;
            var gestures = new GameObject("ViewGestureInput");
            view.CameraGestureInputHandler = gestures.AddComponent<LpClient.NewInputSystem.CameraGestureInputHandler>();
            var container = new GameObject("ViewStateContainer");
            container.SetActive(false);
            var persistent = new GameObject("ViewStatePersistent");
            persistent.SetActive(false);
            view.SceneContainers = new[] { container.transform, persistent.transform };
            view.MainUiRoot = new GameObject("ViewUiRoot").transform;
            view.UiContainer = Child(container, "ViewUi");
            // The target's station, kept while attacking it; bots have their headquarters.
            var target = StationBuildingManager(persistent.transform);
            target.BuildingVisualPrefabArray = target.BuildingVisualPrefabArray.Concat(new[] { BuildingPrefab(CommonData.TypeEnums.BuildingType.BotHQ).transform }).ToArray();
            foreach (var building in target.BuildingVisualPrefabArray.Concat(new[] { target.PlanetPrefab, target.BotsPlanetPrefab, target.OverseerPlanetPrefab }).Distinct())
            {
                CombatBuilding(building.gameObject);
            }

            var startObject = Child(container, "ViewSceneStart");
            startObject.SetActive(false);
            var start = startObject.AddComponent<LpClient.GameEvents.Subscribers.Scene.ViewSceneStart>();
            var attackButton = Child(view.UiContainer, "AttackButton");
            attackButton.AddComponent<UIButton>();
            attackButton.AddComponent<LpClient.BuildingSystem.UI.AttackButton>().AttackCostLabel = Child(attackButton, "Cost").AddComponent<UILabel>();
            Child(attackButton, "Label").AddComponent<UILabel>();
            start.AttackButton = attackButton.transform;
            start.EventInviteFriendButton = Child(view.UiContainer, "EventInviteFriendButton").transform;
            start.HomeButton = Child(view.UiContainer, "HomeButton").transform;
            start.SquadButtonManager = Child(view.UiContainer, "SquadButtons").AddComponent<LpClient.Combat.UI.SquadButtonManager>();
            var viewSquads = Child(view.UiContainer, "ViewSquadButtons").AddComponent<LpClient.ViewState.ViewSquadButtonManager>();
            viewSquads.ViewSquadButton = ViewSquadButtonPrefab();
            start.ViewSquadButtonManager = viewSquads;
            start.AsteroidRingGenerator = AsteroidRing(persistent);
            start.PlayerSystems = new[] { Child(view.UiContainer, "PlayerSystems").transform };
            // The viewed player's boon bar, which the scene start fills.
            BoonBar(start.PlayerSystems[0].gameObject);
            start.StationSystems = new[] { Child(view.UiContainer, "StationSystems").transform };
            start.EventSystems = new[] { Child(view.UiContainer, "EventSystems").transform };
            view.SceneStarter = start;
            startObject.SetActive(true);
        }

        // A building's combat parts: its view in the battle, its health with shake and impacts.
        static void CombatBuilding(GameObject prefab)
        {
            prefab.AddComponent<LpClient.Combat.Buildings.BuildingComponent>();
            prefab.AddComponent<LpClient.Combat.Shield.ShieldComponent>();
            var health = prefab.AddComponent<LpClient.Combat.Buildings.BuildingHealthComponent>();
            health.BuildingShake = prefab.AddComponent<LpClient.Combat.Buildings.BuildingShake>();
            health.AllianceAttackIcon = prefab.AddComponent<LpClient.Combat.SocialAttack.AllianceAttackIconManager>();
            health.ProjectileImpact = prefab.AddComponent<LpClient.Combat.Projectile.ProjectileImpact>();
        }

        // A squad's button in the view: its portal's squad number, training timer and bar (the
        // button's class is internal to the client: its fields are set as the inspector sets them).
        static GameObject ViewSquadButtonPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/View/ViewSquadButton");
            prefab.AddComponent<LpClient.UIRevamped.UnitTrain.UnitManageButton>();
            var button = prefab.AddComponent(typeof(LpClient.ViewState.ViewSquadButtonManager).Assembly.GetType("LpClient.ViewState.ViewSquadButton"));
            Set(button, "SquadNumberLabel", Child(prefab, "SquadNumber").AddComponent<UILabel>());
            Set(button, "Timer", Child(prefab, "Timer").AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay>());
            var bar = Child(prefab, "SquadBar").AddComponent<LpClient.UIRevamped._Generic.BarScaleInstaFill>();
            bar.BarGraphic = Child(bar.gameObject, "Graphic").AddComponent<UI2DSprite>();
            Set(button, "SquadBar", bar);
            Set(button, "BlinkEffect", Child(prefab, "BlinkEffect").transform);
            Set(button, "TimerConstruction", Child(prefab, "TimerConstruction").AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay>());
            Set(button, "BigTrainButton", Child(prefab, "BigTrainButton").AddComponent<UIButton>());
            Set(button, "SmallTrainButton", Child(prefab, "SmallTrainButton").AddComponent<UIButton>());
            return prefab;
        }

        static void Set(Component component, string field, object value)
        {
            component.GetType().GetField(field).SetValue(component, value);
        }

        // The ring of asteroids around the viewed planet and its build radius.
        static LpClient.AsteroidRingGenerator AsteroidRing(GameObject parent)
        {
            var ringObject = Child(parent, "AsteroidRing");
            ringObject.SetActive(false);
            var ring = ringObject.AddComponent<LpClient.AsteroidRingGenerator>();
            ring.asteroidPrefabs = new Transform[0];
            ring.edgeBorderCollider = ringObject.AddComponent<CircleCollider2D>();
            ring.RingVisual = Child(ringObject, "RingVisual").AddComponent<LpClient.CircleLineRenderer>();
            ring.AsteroidsContainer = Child(ringObject, "Asteroids").transform;
            ringObject.SetActive(true);
            return ring;
        }

        // The map's view button, shown for the selected object: it loads the view (or the own
        // station) through its scene loader.
        static void BuildMapViewButton(GameObject mapUi)
        {
            var buttonObject = Child(mapUi, "MapViewButton");
            buttonObject.SetActive(false);
            var loader = buttonObject.AddComponent<LpClient.Utility.SceneLoader>();
            loader.scene = new LpClient.Utility.UnityDataClasses.UnityScene();
            var button = buttonObject.AddComponent<LpClient.GalaxyMap.UI.MapViewButton>();
            button.NextPossibleScenes = new LpClient.GalaxyMap.UI.MapViewButton.NextPossibleScene
            {
                OwnScene = new LpClient.Utility.UnityDataClasses.UnityScene { sceneName = "SpaceBodyBuild" },
                ViewScene = new LpClient.Utility.UnityDataClasses.UnityScene { sceneName = "SpaceBodyView" },
                AllianceStationManageScene = new LpClient.Utility.UnityDataClasses.UnityScene { sceneName = "SpaceBodyBuild" },
            };
            button.ViewButton = Child(buttonObject, "ViewButton");
            button.ScoutButton = Child(buttonObject, "ScoutButton");
            button.ScoutButtonText = Child(button.ScoutButton, "Label").AddComponent<UnityEngine.UI.Text>();
            buttonObject.SetActive(true);
        }
    
        // The attack state: its combat scene prefab (instantiated for each attack) with the
        // components that the combat's composition root takes its views from; the view's persistent
        // container (the target's station) stays while attacking.
        static void BuildAttack(GameStateManager manager)
        {
            var attack = manager.AttackStateController.GetComponent<AttackStateController>();
            var view = manager.ViewStateController.GetComponent<ViewStateController>();
            attack.MainCamera = Camera.main;
            attack.MainUiRoot = view.MainUiRoot;
            attack.SceneContainers = new Transform[0];
            attack.PersistentViewScene = view.SceneContainers[1];
            attack.AttackScene = AttackScenePrefab();
            // A replay's loaders: of its record and of the configuration it was recorded under.
            var replayLoading = new GameObject("ReplayLoading");
            replayLoading.AddComponent<LpClient.Combat.DeterministicSimulation.ReplayLoader>();
            replayLoading.AddComponent<LpClient.Network.ConfigurationLoader>();
        }

        static GameObject AttackScenePrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/AttackScene");
            var scene = prefab.AddComponent<LpClient.Combat.AttackScene>();
            scene.UiContainer = Child(prefab, "AttackUi");
            scene.CameraGestureInputHandler = Child(prefab, "AttackGestureInput").AddComponent<LpClient.NewInputSystem.CameraGestureInputHandler>();
            var components = Child(prefab, "AttackComponents").AddComponent<LpClient.Combat.Initialization.AttackComponentInitializerComponent>();
            scene.AttackComponentInitializerComponent = components;
            components.AttackTimer = CombatTimer(scene.UiContainer, "AttackTimer");
            components.DeploymentTimer = CombatTimer(scene.UiContainer, "DeploymentTimer");
            components.ReplayTimer = CombatTimer(scene.UiContainer, "ReplayTimer");

            var squadButtons = Child(scene.UiContainer, "SquadButtons").AddComponent<LpClient.Combat.UI.SquadButtonManager>();
            squadButtons.Button = SquadButtonPrefab();
            squadButtons.EventSquadButton = squadButtons.Button;
            components.SquadButtonManager = squadButtons;

            var modifierUi = Child(scene.UiContainer, "ModifierUi").AddComponent<LpClient.Combat.UI.ModifierUi>();
            modifierUi.BattleRadarButtonPrefab = ModifierButtonPrefab("BattleRadarButton");
            modifierUi.EmpButtonPrefab = ModifierButtonPrefab("EmpButton");
            modifierUi.ExplosiveRoundsButtonPrefab = ModifierButtonPrefab("ExplosiveRoundsButton");
            modifierUi.OverchargeButtonPrefab = ModifierButtonPrefab("OverchargeButton");
            modifierUi.RepairBlastButtonPrefab = ModifierButtonPrefab("RepairBlastButton");
            modifierUi.EmptyButtonPrefab = BlankPrefab("Prefabs/Attack/EmptyModifierButton");
            modifierUi.EmptyButtonPrefab.AddComponent<LpClient.Combat.UI.GenericButton>();
            var modifiers = Child(prefab, "ModifierManager").AddComponent<LpClient.Combat.CombatModifiers.ModifierManagerComponent>();
            modifiers.ModifierUi = modifierUi;
            modifiers.BattleRadarPrefab = BlankPrefab("Prefabs/Attack/BattleRadar");
            modifiers.EmpPrefab = BlankPrefab("Prefabs/Attack/Emp");
            modifiers.ExplosiveRoundsPrefab = BlankPrefab("Prefabs/Attack/ExplosiveRounds");
            modifiers.OverchargePrefab = BlankPrefab("Prefabs/Attack/Overcharge");
            modifiers.RepairBlastPrefab = BlankPrefab("Prefabs/Attack/RepairBlast");
            modifiers.PickupEffectEMP = BlankPrefab("Prefabs/Attack/PickupEffectEmp");
            modifiers.PickupEffectBattleRadar = BlankPrefab("Prefabs/Attack/PickupEffectBattleRadar");
            modifiers.PickupEffectOvercharge = BlankPrefab("Prefabs/Attack/PickupEffectOvercharge");
            modifiers.PickupEffectRepairBlast = BlankPrefab("Prefabs/Attack/PickupEffectRepairBlast");
            modifiers.PickupEffectExposiveRounds = BlankPrefab("Prefabs/Attack/PickupEffectExplosiveRounds");
            components.ModifierManagerComponent = modifiers;

            var commands = Child(scene.UiContainer, "CommandPool").AddComponent<LpClient.Combat.Command.CommandPoolComponent>();
            commands.Label = Child(commands.gameObject, "Label").AddComponent<UILabel>();
            commands.CommandAvailable = Child(commands.gameObject, "CommandAvailable").AddComponent<UILabel>();
            components.CommandPoolComponent = commands;
            components.UpdatePumpComponent = Child(prefab, "UpdatePump").AddComponent<LpClient.Combat.UpdatePumpComponent>();

            var army = Child(prefab, "Army").AddComponent<LpClient.Combat.Units.Army.ArmySpawnerComponent>();
            army.SquadButtonManager = squadButtons;
            army.Dropship = DropshipPrefab();
            army.Fighter = UnitPrefab("Fighter");
            army.Tank = UnitPrefab("Tank");
            army.Sniper = UnitPrefab("Sniper");
            army.FixBot = UnitPrefab("FixBot");
            army.Rocketeer = UnitPrefab("Rocketeer");
            army.Stealth = UnitPrefab("Stealth");
            army.TeslaGuy = UnitPrefab("TeslaGuy");
            army.AntiShield = UnitPrefab("AntiShield");
            components.ArmySpawnerComponent = army;

            var circle = Child(prefab, "DeploymentCircle").AddComponent<LpClient.Combat.DeploymentCircle.DeploymentCircleComponent>();
            // The ring's mesh: its outer edge a tenth beyond its inner one (the circle's scale).
            var blink = Child(circle.gameObject, "Blink");
            blink.AddComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(2.2f, 2.2f, 0f)) };
            blink.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
            circle.DeploymentCircleBlink = blink.AddComponent<LpClient.Combat.DeploymentCircle.DeploymentCircleBlink>();
            circle.DeploymentCircleBlink.FadeoutCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f));
            components.DeploymentCircleComponent = circle;
            var waypoints = Child(prefab, "Waypoints").AddComponent<LpClient.Combat.Waypoint.WaypointManagerComponent>();
            waypoints.Waypoint = BlankPrefab("Prefabs/Attack/Waypoint");
            waypoints.Target = BlankPrefab("Prefabs/Attack/Target");
            waypoints.InactiveWaypoint = BlankPrefab("Prefabs/Attack/InactiveWaypoint");
            components.WaypointManagerComponent = waypoints;
            components.AttackBuildingManagerComponent = Child(prefab, "AttackBuildings").AddComponent<LpClient.Combat.Buildings.AttackBuildingManagerComponent>();

            var power = Child(scene.UiContainer, "PowerSystem").AddComponent<LpClient.Combat.Systems.PowerSystemComponent>();
            power.PowerBar = Child(power.gameObject, "PowerBar").AddComponent<LpClient.UIRevamped._Generic.BarPanelClip>();
            power.PowerBar.BarGraphic = Child(power.PowerBar.gameObject, "Graphic").AddComponent<UI2DSprite>();
            power.PowerBarLabel = Child(power.gameObject, "Label").AddComponent<UILabel>();
            power.ExplainLabel = Child(power.gameObject, "Explain").AddComponent<UILabel>();
            components.PowerSystemComponent = power;

            var ui = CombatUi(scene.UiContainer, squadButtons, components.UpdatePumpComponent);
            var listener = Child(prefab, "CombatActionListener").AddComponent<LpClient.Combat.DeterministicSimulation.CombatActionListener>();
            listener.ButtonManager = squadButtons;
            listener.RetreatButton = ui.RetreatButton.GetComponent<LpClient.Combat.UI.GenericButton>();
            listener.FastForwardButton = ui.FastForwardButton.GetComponent<LpClient.Combat.UI.GenericButton>();
            listener.ModifierUi = modifierUi;
            listener.BuildingVisualLayer = new LpClient.Utility.UnityDataClasses.UnityLayer();
            components.CombatActionListener = listener;
            components.ModifierDebug = Child(prefab, "ModifierDebug").AddComponent<LpClient.Combat.DebugAndTest.ModifierDebug>();
            components.AttackTutorial = Child(prefab, "AttackTutorial").AddComponent<LpClient.Tutorial.TutorialChecker.AttackStateTutorialChecker>();
            Child(prefab, "AttackSoundListener").AddComponent<LpClient.Audio.AttackSoundListener>();
            // The combat prefabs, in the scene: a player's station takes its combat parts before the attack scene comes.
            var effects = new GameObject("CombatPrefabs").AddComponent<LpClient.Combat.CombatPrefabContainer>();
            effects.BeingDamagedEffect = BlankPrefab("Prefabs/Attack/BeingDamaged");
            effects.BeingHealedEffect = BlankPrefab("Prefabs/Attack/BeingHealed");
            effects.ShieldHealthBar = BlankPrefab("Prefabs/Attack/ShieldHealthBar");
            effects.ShieldTrail = BlankPrefab("Prefabs/Attack/ShieldTrail");
            effects.ShieldObject = BlankPrefab("Prefabs/Attack/ShieldObject");
            effects.ProjectileImpact = BlankPrefab("Prefabs/Attack/ProjectileImpact");
            effects.BlinkMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            effects.PlanetBlinkMaterial = effects.BlinkMaterial;
            effects.BuildingHealthBar = HealthBarPrefab("BuildingHealthBar");
            effects.UnitHealthBar = HealthBarPrefab("UnitHealthBar");
            effects.EmpPrefab = BlankPrefab("Prefabs/Attack/EmpEffect");
            effects.BuildingRuins = BlankPrefab("Prefabs/Attack/BuildingRuins");
            effects.BuildingRuinsSmall = BlankPrefab("Prefabs/Attack/BuildingRuinsSmall");
            effects.BuildingRuinsLarge = BlankPrefab("Prefabs/Attack/BuildingRuinsLarge");
            effects.BuildingExplosion = BlankPrefab("Prefabs/Attack/BuildingExplosion");
            effects.PowerParticle = BlankPrefab("Prefabs/Attack/PowerParticle");
            Child(prefab, "HealDroneManager").AddComponent<LpClient.Combat.SocialAttack.HealDroneManager>().HealDroneGroup = HealDroneGroupPrefab();
            return prefab;
        }

        // The attack's UI: the combat and normal UI, retreat and fast forward buttons, the end result
        // with its rewards and casualties, the replay's UI.
        static LpClient.Combat.UI.CombatUiManager CombatUi(GameObject parent, LpClient.Combat.UI.SquadButtonManager squadButtons, LpClient.Combat.UpdatePumpComponent pump)
        {
            var uiObject = Child(parent, "CombatUi");
            var ui = uiObject.AddComponent<LpClient.Combat.UI.CombatUiManager>();
            ui.SquadButtonManager = squadButtons;
            ui.NormalUi = Child(uiObject, "NormalUi");
            ui.CombatUi = Child(uiObject, "CombatUi");
            ui.ChatButtonDummy = Child(uiObject, "ChatButtonDummy");
            ui.RestartUi = Child(uiObject, "RestartUi");
            ui.DebugRestartUi = Child(uiObject, "DebugRestartUi");
            ui.PlayerResources = Child(uiObject, "PlayerResources");
            ui.LootInfo = Child(uiObject, "LootInfo");
            ui.MoveHereButton = Child(uiObject, "MoveHereButton");
            // Shown only when called for: the restart after a replay, the move-here button.
            ui.RestartUi.SetActive(false);
            ui.DebugRestartUi.SetActive(false);
            ui.MoveHereButton.SetActive(false);
            ui.RetreatButton = Child(ui.CombatUi, "RetreatButton");
            ui.RetreatButton.AddComponent<LpClient.Combat.UI.GenericButton>();
            ui.RetreatButton.AddComponent<LpClient.Combat.UI.RetreatButton>().RetreatLabel = Child(ui.RetreatButton, "Label").AddComponent<UILabel>();
            ui.FastForwardButton = Child(ui.CombatUi, "FastForwardButton");
            ui.FastForwardButton.AddComponent<LpClient.Combat.UI.FastForwardButton>().FastForwardLabel = Child(ui.FastForwardButton, "Label").AddComponent<UILabel>();
            ui.FastForwardButton.AddComponent<LpClient.Combat.Timers.FastForwardTimerComponent>().button = ui.FastForwardButton;

            // The end result's panel (its buttons' labels are set before it shows).
            var endObject = Child(uiObject, "EndResultUi");
            endObject.SetActive(false);
            var end = endObject.AddComponent<LpClient.Combat.UI.EndUi>();
            end.RewardEntries = Entries(endObject, "RewardEntries", RewardEntryPrefab());
            end.UnitCasualtyEntries = Entries(endObject, "UnitCasualtyEntries", UnitCasualtyEntryPrefab());
            end.NoCasualtiesLabel = Child(endObject, "NoCasualties").AddComponent<UILabel>();
            end.ButtonsTable = Child(endObject, "Buttons").AddComponent<UITable>();
            end.HomeButton = Child(end.ButtonsTable.gameObject, "HomeButton").AddComponent<UIButton>();
            // No code sets the home button's label: the prefab's own text.
            Child(end.HomeButton.gameObject, "Label").AddComponent<UILabel>().text = "Home";
            end.AttackAgainButton = Child(end.ButtonsTable.gameObject, "AttackAgainButton").AddComponent<UIButton>();
            Child(end.AttackAgainButton.gameObject, "Label").AddComponent<UILabel>();
            end.ResultLabel = Child(endObject, "Result").AddComponent<UILabel>();
            end.RewardLabel = Child(endObject, "RewardLabel").AddComponent<UILabel>();
            end.CasualtyLabel = Child(endObject, "CasualtyLabel").AddComponent<UILabel>();
            end.NoCasualtyLabel = Child(endObject, "NoCasualtyLabel").AddComponent<UILabel>();
            end.WinEffect = Child(endObject, "WinEffect").transform;
            end.WinEffect.gameObject.SetActive(false);
            // Hidden until the attack's end shows it.
            endObject.SetActive(false);
            ui.EndResultUi = end;

            var replayObject = Child(uiObject, "ReplayUi");
            replayObject.SetActive(false);
            var replay = replayObject.AddComponent<LpClient.Combat.UI.ReplayUiManager>();
            // The speed button stands beside the replay UI, which hides itself when it wakes.
            replay.SpeedButton = Child(uiObject, "ReplaySpeedButton").AddComponent<LpClient.Combat.UI.GenericButton>();
            Child(replay.SpeedButton.gameObject, "Label").AddComponent<UILabel>();
            replay.UpdatePumpComponent = pump;
            replay.ReplayNormalUi = Child(replayObject, "ReplayNormalUi");
            replay.PlayReplayAgainLabel = Child(replayObject, "PlayAgainLabel").AddComponent<UILabel>();
            ui.ReplayUiManager = replay;
            replayObject.SetActive(true);
            return ui;
        }

        static LpClient.GUI.Generic.CollectionEntries.ListEntries Entries(GameObject parent, string name, GameObject entry)
        {
            var entries = Child(parent, name).AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            entries.EntryPrefab = entry;
            return entries;
        }

        static GameObject RewardEntryPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/RewardEntry");
            var entry = prefab.AddComponent<LpClient.Combat.UI.RewardEntry>();
            entry.RewardIcon = Child(prefab, "Icon").AddComponent<LpClient.UIRevamped.RewardIcon>();
            entry.RewardIcon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.RewardIcon.RewardIconSprite>();
            entry.RewardIcon.Sprite = entry.RewardIcon.gameObject.AddComponent<UI2DSprite>();
            entry.TextLabel = Child(prefab, "Text").AddComponent<UILabel>();
            entry.ExplainationBubbleContainer = Child(prefab, "Bubble").transform;
            entry.ExplainationMessage = Child(entry.ExplainationBubbleContainer.gameObject, "Message").AddComponent<UILabel>();
            return prefab;
        }

        static GameObject UnitCasualtyEntryPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/UnitCasualtyEntry");
            var entry = prefab.AddComponent<LpClient.Combat.UI.UnitCasualtyEntry>();
            entry.AmountLabel = Child(prefab, "Amount").AddComponent<UILabel>();
            entry.Icon = Child(prefab, "Icon").AddComponent<LpClient.UIRevamped.UnitIcon>();
            entry.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.UnitIcon.UnitIconSprite>();
            entry.Icon.Sprite = entry.Icon.gameObject.AddComponent<UI2DSprite>();
            return prefab;
        }

        static GameObject CombatTimer(GameObject parent, string name)
        {
            var timer = Child(parent, name);
            timer.AddComponent<LpClient.Combat.Timers.CombatTimerComponent>().TimerText = Child(timer, "Text").AddComponent<UILabel>();
            return timer;
        }

        // A squad's button in the attack: its squad and unit count labels.
        static GameObject SquadButtonPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/SquadButton");
            prefab.AddComponent<LpClient.Combat.UI.CombatButtonScale>().TweenTarget = prefab.transform;
            prefab.AddComponent<UIButton>();
            var button = prefab.AddComponent<LpClient.Combat.UI.SquadButton>();
            button.SquadLabel = Child(prefab, "SquadLabel").AddComponent<UILabel>();
            button.SquadNumberLabel = Child(prefab, "SquadNumber").AddComponent<UILabel>();
            return prefab;
        }

        // A squad's dropship: the squad's view, recorded by the replay's state recorder.
        static GameObject DropshipPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/Dropship");
            prefab.AddComponent<LpClient.Combat.Units.Squad.SquadComponent>();
            prefab.AddComponent<LpClient.Combat.DeterministicSimulation.StateRecorder>();
            return prefab;
        }

        // A unit of a type: its health, its weapon with a blank projectile, its graphic with its
        // animation, its sprite for the colour effects, its state recorder.
        static GameObject UnitPrefab(string type)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/Units/" + type);
            Child(prefab, "Sprite").AddComponent<SpriteRenderer>();
            var graphic = Child(prefab, "Graphic");
            graphic.AddComponent<SpriteRenderer>();
            graphic.AddComponent<Animator>();
            graphic.AddComponent<LpClient.Combat.Units.UnitAnimationController>().deathAnimPrefab = BlankPrefab("Prefabs/Attack/UnitDeath").transform;
            var unit = prefab.AddComponent<LpClient.Combat.Units.Unit.UnitComponent>();
            unit.HealthComponent = prefab.AddComponent<LpClient.Combat.Health.HealthComponent>();
            unit.ShootComponent = prefab.AddComponent<LpClient.Combat.Shoot.ShootComponent>();
            unit.ShootComponent.ProjectilePrefab = ProjectilePrefab();
            unit.UnitBlink = prefab.AddComponent<LpClient.Combat.Units.UnitBlink>();
            unit.OverchargeBlink = prefab.AddComponent<LpClient.Combat.Units.ColorEffects.OverchargeBlink>();
            unit.CorrosionComponent = prefab.AddComponent<LpClient.Combat.Units.ExternalBehaviors.CorrosionComponent>();
            unit.BlackHolePullComponent = prefab.AddComponent<LpClient.Combat.Units.ExternalBehaviors.BlackHolePullComponent>();
            unit.ExplosiveRoundsBoosterComponent = prefab.AddComponent<LpClient.Combat.Units.ExternalBehaviors.ExplosiveRoundsBoosterComponent>();
            var recorder = prefab.AddComponent<LpClient.Combat.DeterministicSimulation.StateRecorder>();
            recorder.HasHealth = true;
            return prefab;
        }

        // A health bar: its container, its bar and the bar's zero point, its colour.
        static GameObject HealthBarPrefab(string name)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/" + name);
            prefab.SetActive(false);
            var bar = prefab.AddComponent<LpClient.Combat.Health.HealthBar>();
            bar.BarContainer = Child(prefab, "BarContainer");
            bar.BarObject = Child(bar.BarContainer, "Bar");
            bar.ZeroTransform = Child(bar.BarContainer, "Zero").transform;
            bar.ZeroTransform.localPosition = new Vector3(-1f, 0f, 0f);
            prefab.AddComponent<LpClient.Combat.Health.HealthBarColor>().BarSprite = bar.BarObject.AddComponent<SpriteRenderer>();
            prefab.SetActive(true);
            return prefab;
        }

        // A modifier's button, scaled when pressed.
        static GameObject ModifierButtonPrefab(string name)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/" + name);
            prefab.AddComponent<LpClient.Combat.UI.CombatButtonScale>().TweenTarget = prefab.transform;
            prefab.AddComponent<LpClient.Combat.UI.ModifierButton>();
            return prefab;
        }

        // A unit's shot, flying to its target.
        static GameObject ProjectilePrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/Projectile");
            prefab.AddComponent<LpClient.Combat.Projectile.ProjectileComponent>();
            return prefab;
        }

        static GameObject BlankPrefab(string path)
        {
            return (GameObject)Resources.Load(path);
        }
    }
}
