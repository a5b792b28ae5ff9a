// The stand-in for the Unity engine: Application (levels, frame rate, data path, quit).
namespace UnityEngine
{
    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        // Log lines reach whoever listens, as the log viewer does.
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void OnLog(string condition, LogType type)
        {
            if (logMessageReceived != null)
                logMessageReceived(condition, "", type);
        }

        // The frame loop's step is 1/targetFrameRate seconds (1/30 while it is not set).
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;

        public static string loadedLevelName { get; internal set; } = "";

        public static int loadedLevel { get; internal set; } = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string dataPath
        {
            get { return Host.DataPath; }
        }

        // The level is loaded at the end of this frame.
        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
            Host.pendingLoad = null;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Host.pendingLevel = name;
            Host.pendingLoad = new AsyncOperation();
            return Host.pendingLoad;
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
            PlayerPrefs.Flush();
        }
    }
}
