// Part of the stand-in for the Unity engine: Debug (console output with the level, forwarded to the log callback) and Application.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Debug
    {
        public static void Log(object message) => Emit(LogType.Log, message?.ToString() ?? "Null", "");
        /// <summary>
        /// The context object is ignored here; in Unity it marks the object that the console
        /// message refers to.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Emit(LogType.Warning, message?.ToString() ?? "Null", "");
        public static void LogError(object message) => Emit(LogType.Error, message?.ToString() ?? "Null", "");
        internal static void LogException(Exception e) => Emit(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");

        static void Emit(LogType type, string text, string stack)
        {
            Console.WriteLine("[" + type + "] " + text + (stack.Length > 0 ? Environment.NewLine + stack : ""));
            Application.logCallback?.Invoke(text, stack, type);
        }
    }

    // platform, internetReachability and the paths are settable here (stand-in only); Quit only raises quitRequested.
    public static class Application
    {
        internal static LogCallback logCallback;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath { get; private set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data");
        public static string persistentDataPath { get; private set; } = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Setting targetFrameRate changes nothing here, since frames run only when
        /// EngineLoop.RunFrame is called; in Unity it paces the player's frames.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            if (dataPath != null) Application.dataPath = Path.GetFullPath(dataPath);
            if (persistentDataPath != null) Application.persistentDataPath = Path.GetFullPath(persistentDataPath);
            PlayerPrefs.Clear();
        }

        public static void Quit() => quitRequested = true;
        public static void RegisterLogCallbackThreaded(LogCallback handler) => logCallback = handler;

        internal static void Clear()
        {
            logCallback = null;
            quitRequested = false;
            targetFrameRate = -1;
            platform = RuntimePlatform.WindowsPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
