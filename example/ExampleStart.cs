using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using IxneBex.Logging.Common;
using LpClient.GameState;
using LpClient.Network;
using LpClient.Network.RequestSending;
using LpClient.PushNotification;
using LpClient.UIRevamped.ActivityLog;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// What Unity does for the client: builds the objects of the first scene and of "_MergeScene"
    /// when the client loads it, sets the fields the inspector sets, points the status server
    /// setting at the game-server stand-in on this machine and runs the frame loop. One file a
    /// scene or area (ExampleStart.*.cs).
    /// </summary>
    public static partial class ExampleStart
    {
        public const int DefaultFrames = 1800;
        const float FrameTime = 1f / 30f;
        const int SettleFrames = 30;

        static readonly System.Diagnostics.Stopwatch Clock = new System.Diagnostics.Stopwatch();
        static int s_Frames;
        static GameState s_LastState = GameState.None;

        // The game-server stand-in while the game runs (between Start and Stop).
        public static GameServerStandIn Server { get; private set; }

        // Starts the game, ticks until it reached the galaxy map (a new device goes on into its
        // tutorial), then ends it.
        public static bool Run(int frames, bool newDevice = false)
        {
            try
            {
                return Start(frames, newDevice) && (!newDevice || FollowTutorial());
            }
            finally
            {
                Stop();
            }
        }

        // Starts the game and ticks frames until the galaxy map finished loading (and a second more),
        // at most the given frames. The server stays up: a caller goes on with Tick. A new device
        // starts with empty saved data (no login id, tutorial not completed).
        public static bool Start(int frames, bool newDevice = false)
        {
            var baseDir = AppContext.BaseDirectory;
            var settings = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(baseDir, "ServerSettings.json")));

            Server = new GameServerStandIn(Path.Combine(baseDir, "PlayerState.bin"));
            Server.Start((string)settings["StatusServerHost"], Convert.ToInt32(settings["StatusServerPort"]),
                Path.Combine(baseDir, "Config", "Configuration.xml"),
                Path.Combine(baseDir, "Resources", "LocalizationPackage", "DefaultKeyValue.xliff.xml"));
            Log("status server stand-in at " + Server.StatusUrl);

            // A returning device: its login id and finished tutorial are in its saved data.
            if (!newDevice)
            {
                LpClient.Utility.Generic.PersistentData.SaveData(LpClient.GameEvents.ClientCache.TutorialCompletionDataKey, true);
                LpClient.GameSystems.Device.UID = Guid.NewGuid().ToString();
            }

            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "_MergeScene")
                {
                    BuildMergeScene();
                }
            };
            BuildFirstScene(Server.StatusUrl);

            if (!TickUntilLoaded(GameState.GalaxyMap, frames))
            {
                Log("stopped after " + frames + " frames in state " + s_LastState + ", the map not finished loading");
                return false;
            }
            Log("reached the galaxy map and it finished loading");
            // A second more, so what follows the map's loading shows in the log.
            Tick(SettleFrames);
            return GameStateManager.Instance.CurrentState() == GameState.GalaxyMap;
        }

        // Ticks until the client reports that a switch to the state finished loading its scene (its
        // GameStatePostSwitchFinishedLoadingEvent), at most the given frames.
        public static bool TickUntilLoaded(GameState state, int frames)
        {
            var loaded = false;
            LpClient.GameEvents.Events.EventDelegate<LpClient.GameEvents.InheritedGameEvents.GameStatePostSwitchFinishedLoadingEvent> listener = e =>
            {
                if (e.ToState == state)
                {
                    loaded = true;
                }
            };
            LpClient.GameEvents.Events.AddListener(listener);
            try
            {
                return TickUntil(() => loaded && GameStateManager.Instance.CurrentState() == state, frames);
            }
            finally
            {
                LpClient.GameEvents.Events.RemoveListener(listener);
            }
        }

        // Ticks until the condition holds, at most the given frames.
        public static bool TickUntil(Func<bool> condition, int frames)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                if (condition())
                {
                    return true;
                }
                Tick(1);
            }
            return condition();
        }

        // Ticks frames at the display rate, as on a device: waits on the network and on worker
        // threads take real time, not a run of empty frames.
        public static void Tick(int frames)
        {
            if (!Clock.IsRunning)
            {
                Clock.Start();
            }
            for (int frame = 0; frame < frames; frame++)
            {
                EngineLoop.Tick(FrameTime);
                s_Frames++;
                var ahead = TimeSpan.FromSeconds(s_Frames * FrameTime) - Clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                {
                    System.Threading.Thread.Sleep(ahead);
                }
                var state = GameStateManager.Instance == null ? GameState.None : GameStateManager.Instance.CurrentState();
                if (state != s_LastState)
                {
                    Log("frame " + s_Frames + ": state " + s_LastState + " -> " + state);
                    s_LastState = state;
                }
            }
        }

        // Ends the game server stand-in.
        public static void Stop()
        {
            if (Server != null)
            {
                Server.Dispose();
                Server = null;
            }
        }

        static TextMesh Text(GameObject parent, string name)
        {
            var text = Child(parent, name);
            text.AddComponent<MeshRenderer>();
            return text.AddComponent<TextMesh>();
        }

        // A mesh renderer with its (blank) material.
        static MeshRenderer Mesh(GameObject go)
        {
            var renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            return renderer;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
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
