using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using IxneBex.Logging.Common;
using LpClient.GameEvents.Subscribers;
using LpClient.GameState;
using LpClient.GameState.AttackState;
using LpClient.GameState.BuildState;
using LpClient.GameState.GalaxyMapState;
using LpClient.GameState.ViewState;
using LpClient.GameState.LoadingTransition;
using LpClient.GameSystems;
using LpClient.HelpShift;
using LpClient.Network;
using LpClient.Network.RequestSending;
using LpClient.PushNotification;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// What Unity does for the client: builds the objects of the first scene and of "_MergeScene"
    /// when the client loads it, sets the fields the inspector sets, points the status server
    /// setting at the game-server stand-in on this machine and runs the frame loop.
    /// </summary>
    public static class ExampleStart
    {
        public const int DefaultFrames = 1800;
        const float FrameTime = 1f / 30f;
        const int SettleFrames = 30;

        public static bool Run(int frames)
        {
            var baseDir = AppContext.BaseDirectory;
            var settings = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(baseDir, "ServerSettings.json")));

            using (var server = new GameServerStandIn(Path.Combine(baseDir, "PlayerState.bin")))
            {
                server.Start((string)settings["StatusServerHost"], Convert.ToInt32(settings["StatusServerPort"]),
                    Path.Combine(baseDir, "Config", "Configuration.xml"),
                    Path.Combine(baseDir, "Resources", "LocalizationPackage", "DefaultKeyValue.xliff.xml"));
                Log("status server stand-in at " + server.StatusUrl);

                // A returning device: its login id and finished tutorial are in its saved data.
                LpClient.Utility.Generic.PersistentData.SaveData(LpClient.GameEvents.ClientCache.TutorialCompletionDataKey, true);
                LpClient.GameSystems.Device.UID = Guid.NewGuid().ToString();

                SceneManager.sceneLoaded += (scene, mode) =>
                {
                    if (scene.name == "_MergeScene")
                    {
                        BuildMergeScene();
                    }
                };
                BuildFirstScene(server.StatusUrl);

                var lastState = GameState.None;
                var reachedAt = -1;
                var clock = System.Diagnostics.Stopwatch.StartNew();
                for (int frame = 0; frame < frames; frame++)
                {
                    EngineLoop.Tick(FrameTime);
                    // Frames come at the display rate, as on a device: waits on the network and on
                    // worker threads take real time, not a run of empty frames.
                    var ahead = TimeSpan.FromSeconds((frame + 1) * FrameTime) - clock.Elapsed;
                    if (ahead > TimeSpan.Zero)
                    {
                        System.Threading.Thread.Sleep(ahead);
                    }
                    var state = GameStateManager.Instance.CurrentState();
                    if (state != lastState)
                    {
                        Log("frame " + frame + ": state " + lastState + " -> " + state);
                        lastState = state;
                    }
                    if (state == GameState.GalaxyMap && reachedAt < 0)
                    {
                        Log("reached the galaxy map");
                        reachedAt = frame;
                    }
                    // A second more, so the galaxy map's own loading shows in the log.
                    if (reachedAt >= 0 && frame - reachedAt >= SettleFrames)
                    {
                        return state == GameState.GalaxyMap;
                    }
                }
                Log("stopped after " + frames + " frames in state " + lastState);
                return reachedAt >= 0 && lastState == GameState.GalaxyMap;
            }
        }

        // The first scene: the network root, the start flow and the managers it reaches for.
        static void BuildFirstScene(string statusUrl)
        {
            new GameObject("PhotonEngine").AddComponent<LpClient.Network.PhotonEngine.PhotonEngine>();

            var network = new GameObject("NetworkComponent");
            network.tag = "Photon";
            network.AddComponent<MessageTimeOutManager>();
            network.AddComponent<RequestBatcher>();
            network.AddComponent<LpClient.Metrics.NetworkMetricSubscriber>();
            network.AddComponent<NetworkCompositionRoot>();
            var reconnector = network.AddComponent<PusherReconnector>();
            network.SetActive(false);
            var networkComponent = network.AddComponent<NetworkComponent>();
            networkComponent.ServerAddressProvider = statusUrl;
            networkComponent.PusherReconnector = reconnector;
            network.SetActive(true);

            var start = new GameObject("GameStart");
            start.AddComponent<GameInitializer>();
            start.AddComponent<ConfigurationLoader>();
            start.AddComponent<GameStartSubscriber>();
            start.AddComponent<HelpShiftManager>();
            start.AddComponent<RemoteNotificationManager>();
            start.AddComponent<LocalNotificationManager>();
            start.AddComponent<LpClient.GameSystems.Social.GameServiceController>();
            var gameStart = start.AddComponent<GameStart>();
            gameStart.LoadingContainer = new GameObject("LoadingContainer").transform;
            var loadingBar = new GameObject("LoadingBar").AddComponent<LpClient.UIRevamped._Generic.BarScaleInstaFill>();
            loadingBar.BarGraphic = new GameObject("LoadingBarGraphic").AddComponent<UI2DSprite>();
            gameStart.LoadingBar = loadingBar;

            var bookmarks = new GameObject("GalaxyBookmarkManager").AddComponent<LpClient.GalaxyMap.Manager.GalaxyBookmarkManager>();
            bookmarks.BookmarksContainer = new GameObject("BookmarksContainer").transform;
            bookmarks.NavigationArrowPrefab = ((GameObject)Resources.Load("Prefabs/MapNavigationArrow")).transform;

            var tips = new GameObject("LoadingTipDisplayer");
            tips.AddComponent<LoadingTipDisplayer>().TipLabel = new GameObject("TipLabel").AddComponent<UILabel>();
        }

        // "_MergeScene": the state machine with its controllers, started in its initial state.
        static void BuildMergeScene()
        {
            var managerObject = new GameObject("GameStateManager");
            managerObject.SetActive(false);
            var manager = managerObject.AddComponent<GameStateManager>();
            manager.BuildStateController = Controller<BuildStateController>("BuildStateController", managerObject);
            manager.ViewStateController = Controller<ViewStateController>("ViewStateController", managerObject);
            manager.GalaxyMapStateController = Controller<GalaxyMapStateController>("GalaxyMapStateController", managerObject);
            var galaxyMap = manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>();
            new GameObject("GestureProcessingWrapper").AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.GestureProcessingWrapper>();
            var camera = new GameObject("MainCamera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            galaxyMap.MainCamera = camera;
            galaxyMap.CameraGestureInputHandler = camera.gameObject.AddComponent<LpClient.NewInputSystem.CameraGestureInputHandler>();
            galaxyMap.SceneContainers = new[] { new GameObject("GalaxyMapContainer").transform };
            galaxyMap.SceneStarter = new GameObject("GalaxyMapStart").AddComponent<LpClient.GalaxyMap.GameController.GalaxyMapStart>();
            galaxyMap.MainUiRoot = new GameObject("GalaxyMapUiRoot").transform;
            galaxyMap.UiContainer = new GameObject("GalaxyMapUi");
            new GameObject("CameraWrapper").AddComponent<LpClient.CameraWrapper>();
            manager.AttackStateController = Controller<AttackStateController>("AttackStateController", managerObject);
            manager.LoadingManager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
            manager.LoadingUIBlocker = new GameObject("LoadingUIBlocker").transform;
            managerObject.SetActive(true);

            var starting = new GameObject("StartingState");
            starting.SetActive(false);
            starting.AddComponent<StartingState>().InitialState = GameState.GalaxyMap;
            starting.SetActive(true);
        }

        static Transform Controller<T>(string name, GameObject parent) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.AddComponent<T>();
            return go.transform;
        }

        static void Log(string message)
        {
            LogManager.GetCurrentClassLogger().Info("Example: " + message);
        }
    }
}
