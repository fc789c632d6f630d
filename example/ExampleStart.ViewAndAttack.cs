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
            // The target's station, kept while attacking it.
            StationBuildingManager(persistent.transform);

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
    }
}
