// Stand-in for UnityEngine.SceneManagement (Unity engine, not available here): scenes are empty; loading unloads all but DontDestroyOnLoad objects, over frames when async.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        internal Scene(int handle)
        {
            this.handle = handle;
        }

        public int handle { get; }

        public string name => SceneManager.NameOf(handle);

        public override bool Equals(object other) => other is Scene s && s.handle == handle;

        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        const string InitialName = "Untitled";

        sealed class Pending
        {
            public AsyncOperation operation;
            public string name;
            public LoadSceneMode mode;
        }

        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        static readonly List<string> s_BuildNames = new List<string>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static int s_NextHandle, s_Active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            ResetState();
        }

        public static Scene GetActiveScene() => new Scene(s_Active);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// The load happens inside this call, sceneLoaded event included, whereas Unity finishes a
        /// synchronous LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Activate(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add(new Pending { operation = op, name = sceneName, mode = mode });
            return op;
        }

        // Called once a frame by EngineLoop: progress 0.3, 0.6, 0.9 (held there until allowSceneActivation), then done.
        internal static void Progress()
        {
            foreach (Pending p in s_Pending.ToArray())
            {
                AsyncOperation op = p.operation;
                if (op.progress < 0.9f - 1e-4f)
                {
                    op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                    continue;
                }
                if (!op.allowSceneActivation || s_Pending[0] != p)
                    continue;
                s_Pending.Remove(p);
                Activate(p.name, p.mode);
                op.Complete();
            }
        }

        static void Activate(string name, LoadSceneMode mode)
        {
            int handle = ++s_NextHandle;
            s_Names[handle] = name;
            // Any scene name is accepted and gets the next free build index on first use, whereas
            // Unity refuses to load a scene that is not in the build settings.
            BuildIndexOf(handle);
            Scene scene = new Scene(handle);
            if (mode == LoadSceneMode.Single)
            {
                Scene old = GetActiveScene();
                EngineLoop.UnloadSceneObjects();
                s_Names.Remove(old.handle);
                s_Active = handle;
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static string NameOf(int handle) => s_Names.TryGetValue(handle, out string n) ? n : "";

        internal static int BuildIndexOf(int handle)
        {
            if (handle == DontDestroyHandle || !s_Names.TryGetValue(handle, out string n))
                return -1;
            if (!s_BuildNames.Contains(n))
                s_BuildNames.Add(n);
            return s_BuildNames.IndexOf(n);
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
            s_Names.Clear();
            s_BuildNames.Clear();
            s_Names[DontDestroyHandle] = "DontDestroyOnLoad";
            s_NextHandle = 1;
            s_Active = 1;
            s_Names[1] = InitialName;
            s_BuildNames.Add(InitialName);
        }
    }
}
