// A plain stand-in for the Unity engine: Screen (a fixed 1280x720 landscape screen).
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceName { get { return "StandIn"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static int systemMemorySize { get { return 2048; } }
    }
}
