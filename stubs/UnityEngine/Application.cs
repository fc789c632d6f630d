// Stand-in for the Unity engine: Application, with fixed plain values for a desktop player.
// dataPath is the program's folder; persistentDataPath and temporaryCachePath are folders under the temp folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            // Fixed value, unlike Unity, which reports the platform it actually runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string productName
        {
            get { return "LpClient"; }
        }

        public static string bundleIdentifier
        {
            get { return "com.example.lpclient"; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string persistentDataPath
        {
            get { return Folder("persistent"); }
        }

        public static string temporaryCachePath
        {
            get { return Folder("cache"); }
        }

        static string Folder(string name)
        {
            var path = Path.Combine(Path.GetTempPath(), "LpClient", name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static NetworkReachability internetReachability
        {
            // Fixed value, unlike Unity, which reports the device's actual connection.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // Scripts get OnApplicationQuit, then quitting fires; the start ends its frame loop on it.
        public static event Action quitting;

        public static void Quit()
        {
            EngineLoop.SendToAll("OnApplicationQuit", null);
            quitting?.Invoke();
        }

        /// <summary>
        /// Opens nothing, where Unity hands the URL to the system.
        /// </summary>
        public static void OpenURL(string url)
        {
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }

        /// <summary>
        /// Writes no file, where Unity saves a PNG of the screen under this name.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
        }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            return false;
        }

        internal static void CallLog(string message, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }
}
