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
            start.StationSystems = new[] { Child(view.UiContainer, "StationSystems").transform };
            start.EventSystems = new[] { Child(view.UiContainer, "EventSystems").transform };
            view.SceneStarter = start;
            startObject.SetActive(true);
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
            // The replay loader of the attack state.
            Child(manager.AttackStateController.gameObject, "ReplayLoader").AddComponent<LpClient.Combat.DeterministicSimulation.ReplayLoader>();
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
            modifierUi.BattleRadarButtonPrefab = BlankPrefab("Prefabs/Attack/BattleRadarButton");
            modifierUi.EmpButtonPrefab = BlankPrefab("Prefabs/Attack/EmpButton");
            modifierUi.ExplosiveRoundsButtonPrefab = BlankPrefab("Prefabs/Attack/ExplosiveRoundsButton");
            modifierUi.OverchargeButtonPrefab = BlankPrefab("Prefabs/Attack/OverchargeButton");
            modifierUi.RepairBlastButtonPrefab = BlankPrefab("Prefabs/Attack/RepairBlastButton");
            modifierUi.EmptyButtonPrefab = BlankPrefab("Prefabs/Attack/EmptyModifierButton");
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
            var blink = Child(circle.gameObject, "Blink");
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

            var listener = Child(prefab, "CombatActionListener").AddComponent<LpClient.Combat.DeterministicSimulation.CombatActionListener>();
            listener.ButtonManager = squadButtons;
            listener.RetreatButton = Child(scene.UiContainer, "RetreatButton").AddComponent<LpClient.Combat.UI.GenericButton>();
            listener.FastForwardButton = Child(scene.UiContainer, "FastForwardButton").AddComponent<LpClient.Combat.UI.GenericButton>();
            listener.ModifierUi = modifierUi;
            listener.BuildingVisualLayer = new LpClient.Utility.UnityDataClasses.UnityLayer();
            components.CombatActionListener = listener;
            components.ModifierDebug = Child(prefab, "ModifierDebug").AddComponent<LpClient.Combat.DebugAndTest.ModifierDebug>();
            components.AttackTutorial = Child(prefab, "AttackTutorial").AddComponent<LpClient.Tutorial.TutorialChecker.AttackStateTutorialChecker>();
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

        // A unit of a type: its health, its weapon with a blank projectile, its state recorder.
        static GameObject UnitPrefab(string type)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Attack/Units/" + type);
            var unit = prefab.AddComponent<LpClient.Combat.Units.Unit.UnitComponent>();
            unit.HealthComponent = prefab.AddComponent<LpClient.Combat.Health.HealthComponent>();
            unit.ShootComponent = prefab.AddComponent<LpClient.Combat.Shoot.ShootComponent>();
            unit.ShootComponent.ProjectilePrefab = BlankPrefab("Prefabs/Attack/Projectile");
            var recorder = prefab.AddComponent<LpClient.Combat.DeterministicSimulation.StateRecorder>();
            recorder.HasHealth = true;
            return prefab;
        }

        static GameObject BlankPrefab(string path)
        {
            return (GameObject)Resources.Load(path);
        }
    }
}
