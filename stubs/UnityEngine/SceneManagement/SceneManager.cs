// Stand-in for the Unity engine: UnityEngine.SceneManagement. Scenes exist by name only. As in Unity a
// load happens at the start of the next frame (EngineLoop.Tick): single mode destroys the objects not kept
// by DontDestroyOnLoad, the scene becomes active and sceneLoaded fires (the start builds a scene's objects there).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;

        public string name
        {
            get { return m_Name; }
        }

        public bool IsValid()
        {
            return m_Handle != 0;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.m_Handle == b.m_Handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.m_Handle != b.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).m_Handle == m_Handle;
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    public static class SceneManager
    {
        static int s_NextHandle = 1;
        static Scene s_Active = new Scene { m_Handle = 1, m_Name = "Main" };
        static readonly List<Scene> s_Loaded = new List<Scene> { s_Active };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings
        {
            // Always 1, though any name or index can be loaded, unlike Unity, which counts the
            // scenes in the build settings.
            get { return 1; }
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid())
                return false;
            s_Active = scene;
            return true;
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        static readonly List<KeyValuePair<AsyncOperation, Action>> s_Pending = new List<KeyValuePair<AsyncOperation, Action>>();

        /// <summary>
        /// Any name loads, unlike Unity, which gives an error for a scene not in the build
        /// settings.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { m_Done = false };
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(sceneName, mode)));
            return op;
        }

        internal static void RunPendingLoads()
        {
            var pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var p in pending)
            {
                p.Value();
                p.Key.m_Done = true;
            }
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            var old = s_Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in GameObject.s_All.ToArray())
                {
                    if (go && go.transform.parent == null && !go.m_DontDestroyOnLoad)
                        go.DestroyNow();
                }
            }
            var scene = new Scene { m_Handle = ++s_NextHandle, m_Name = sceneName };
            if (mode == LoadSceneMode.Single)
                s_Loaded.Clear();
            s_Loaded.Add(scene);
            if (mode == LoadSceneMode.Single)
                s_Active = scene;
            sceneLoaded?.Invoke(scene, mode);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Any index loads, under the name Scene followed by the number, unlike Unity, which
            // loads the scene at that build index.
            LoadScene("Scene" + sceneBuildIndex, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return LoadSceneAsync("Scene" + sceneBuildIndex, mode);
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var s in s_Loaded)
            {
                if (s.m_Name == name)
                    return s;
            }
            return default(Scene);
        }
    }
}
