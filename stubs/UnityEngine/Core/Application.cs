// Stand-in for UnityEngine.Application (Unity engine, not available here): persistentDataPath (env HORROR_PERSISTENT_DATA_PATH), version, settable mobile/language switches, log callback.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public const string PersistentDataPathVariable = "HORROR_PERSISTENT_DATA_PATH";

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root))
                        root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
                    path = Path.Combine(root, "Horror");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Fixed here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version => "1.0";

        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying => true;

        public static bool isEditor => false;

        // Settable in the stand-in, so a host or test can play the mobile or another-language case.
        public static bool isMobilePlatform { get; set; }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void Quit() => Quit(0);

        /// <summary>
        /// Only logs here; Unity closes the running player.
        /// </summary>
        public static void Quit(int exitCode) => Debug.Log("Application.Quit(" + exitCode + ")");

        /// <summary>
        /// Only logs here; Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL(" + url + ")");

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void ResetState()
        {
            targetFrameRate = -1;
            isMobilePlatform = false;
            systemLanguage = SystemLanguage.English;
        }
    }

    /// <summary>
    /// Lacks Unity's Assert value, which is 1.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }
}
