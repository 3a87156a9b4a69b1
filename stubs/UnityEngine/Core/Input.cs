// Stand-in for UnityEngine.Input and KeyCode (Unity engine, not available here): state the host sets (stand-in-only setters), edges last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds key and mouse state that the host pushes in; a press or release is recorded only when
    /// the held state changes, and EndFrame clears it.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Vector3 s_MousePosition;
        static Vector2 s_MouseDelta;

        #region Host setters (stand-in only)

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key))
                s_Down.Add(key);
            else if (!down && s_Held.Remove(key))
                s_Up.Add(key);
        }

        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);

        public static void SetMousePosition(Vector3 position) => s_MousePosition = position;

        public static void SetMouseDelta(Vector2 delta) => s_MouseDelta = delta;

        #endregion

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static Vector3 mousePosition => s_MousePosition;

        static float Keys(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        public static float GetAxis(string axisName)
        {
            s_Axes.TryGetValue(axisName, out float set);
            switch (axisName)
            {
                case "Mouse X":
                    return s_MouseDelta.x + set;
                case "Mouse Y":
                    return s_MouseDelta.y + set;
                case "Horizontal":
                    // A nonzero set value wins; otherwise keys are read raw, so D gives 1 at once,
                    // unlike Unity's smoothed keyboard axes.
                    return set != 0f ? set : Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return set != 0f ? set : Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
                default:
                    // An unknown axis name gives 0 here, where Unity throws an ArgumentException.
                    return set;
            }
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_MouseDelta = Vector2.zero;
        }

        internal static void ResetState()
        {
            s_Held.Clear();
            s_Axes.Clear();
            s_MousePosition = Vector3.zero;
            EndFrame();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
        D = 100,
        E = 101,
        G = 103,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
