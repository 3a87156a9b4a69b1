// Stand-in for small Unity engine types (Unity engine, not available here): Cursor, Screen, SleepTimeout, QualitySettings (six levels), SendMessageOptions, HideFlags.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps cursor, screen and quality values as plain static state that ResetState restores.
    /// </summary>
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>
        /// Size changes at once and fullscreen is ignored; Unity switches resolution only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void ResetState()
        {
            SetResolution(1920, 1080, true);
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class QualitySettings
    {
        static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int s_Level = 3;

        public static string[] names => (string[])s_Names.Clone();

        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel() => s_Level;

        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);

        internal static void ResetState()
        {
            s_Level = 3;
            vSyncCount = 1;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    [Flags]
    public enum HideFlags
    {
        HideInHierarchy = 1
    }
}
