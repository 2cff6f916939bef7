// A plain stand-in for the Unity engine: Application (scene loads through the host's builders, paths, platform).
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(StandIn.persistentDataPath); return StandIn.persistentDataPath; } }
        public static NetworkReachability internetReachability { get { return StandIn.internetReachability; } }
        /// <summary>
        /// Fixed at Android, unlike Unity, which reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string bundleIdentifier { get { return "com.standin.game"; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }

        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoadAsync(index); }
        /// <summary>
        /// Only logs the address, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { StandIn.Write("OpenURL: ", url); }
        public static void CaptureScreenshot(string filename)
        {
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(persistentDataPath, filename), Texture2D.BlankPng(Screen.width, Screen.height));
        }
        public static void ExternalEval(string script) { }
    }
}
