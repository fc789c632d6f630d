// Stand-in for the Unity engine: Screen and SystemInfo, fixed plain values of a 1920x1080 display.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 here, like height and dpi below, whereas Unity reports the actual screen
        /// or window.
        /// </summary>
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static float dpi
        {
            get { return 96f; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return 4096; }
        }

        public static string deviceName
        {
            get { return System.Environment.MachineName; }
        }

        public static string deviceModel
        {
            get { return "PC"; }
        }

    }
}
