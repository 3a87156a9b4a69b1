// Stand-in only (no Unity counterpart): the frame loop the host drives, the lifecycle by reflection, the serializer's field creation, object registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5, OnDisable = 6, OnDestroy = 7;
        static readonly string[] s_Names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, MethodInfo[]> s_Methods = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> s_Messages = new Dictionary<(Type, string), List<MethodInfo>>();
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<(Object obj, double time)> s_PendingDestroy = new List<(Object, double)>();
        static double s_FixedAccumulator;
        static bool s_InTick;

        public static event Action OnReset;

        #region Frame loop

        public static void Tick(float deltaTime = 1f / 60f)
        {
            if (s_InTick)
            {
                Debug.LogError("EngineLoop.Tick called from inside a frame");
                return;
            }
            s_InTick = true;
            try
            {
                Time.BeginFrame(deltaTime);
                RunStarts();
                s_FixedAccumulator += Time.deltaTime;
                float step = Time.fixedDeltaTime;
                while (step > 0f && s_FixedAccumulator >= step - 1e-6)
                {
                    s_FixedAccumulator -= step;
                    Time.BeginFixed();
                    try
                    {
                        RunPhase(FixedUpdate);
                        Physics.Simulate(step);
                        CoroutineScheduler.Resume(CoroutineScheduler.FixedPhase);
                    }
                    finally
                    {
                        Time.EndFixed();
                    }
                    RunStarts();
                }
                RunStarts();
                RunPhase(Update);
                CoroutineScheduler.Resume(CoroutineScheduler.FramePhase);
                RunPhase(LateUpdate);
                CoroutineScheduler.Resume(CoroutineScheduler.EndOfFramePhase);
                // Pending destroys run here, after the end-of-frame coroutine pass. Unity finishes
                // a delayed Object.Destroy before rendering, so it runs before WaitForEndOfFrame
                // resumes. In this stub, an end-of-frame coroutine can still see an object that
                // was destroyed earlier in the same frame.
                ProcessDestroys();
                SceneManager.Progress();
                Input.EndFrame();
            }
            finally
            {
                s_InTick = false;
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++)
                Tick(deltaTime);
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent is null)
                    DestroyNow(go);
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_PendingDestroy.Clear();
            s_FixedAccumulator = 0;
            CoroutineScheduler.Clear();
            Resources.ClearCache();
            Time.ResetState();
            Input.ResetState();
            SceneManager.ResetState();
            Application.ResetState();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Screen.ResetState();
            QualitySettings.ResetState();
            OnReset?.Invoke();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in s_Components.ToArray())
                {
                    if (c.m_Started || !c.m_Awoken || !IsRunning(c))
                        continue;
                    c.m_Started = true;
                    any = true;
                    if (Call(c, Start) is IEnumerator routine && c is MonoBehaviour mb)
                        mb.StartCoroutine(routine);
                }
            }
        }

        static void RunPhase(int which)
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (Methods(c.GetType())[which] != null && c.m_Started && IsRunning(c))
                    Call(c, which);
            }
        }

        static bool IsRunning(Component c) =>
            !c.m_Destroyed && c.m_GameObject is object && c.m_GameObject.m_ActiveInHierarchy && (!(c is Behaviour b) || b.m_Enabled);

        #endregion

        #region Lifecycle

        static MethodInfo[] Methods(Type type)
        {
            if (s_Methods.TryGetValue(type, out MethodInfo[] found))
                return found;
            var result = new MethodInfo[s_Names.Length];
            for (int i = 0; i < s_Names.Length; i++)
            {
                for (Type t = type; t is object && t != typeof(object) && result[i] == null; t = t.BaseType)
                    result[i] = t.GetMethod(s_Names[i], AnyInstance, null, Type.EmptyTypes, null);
            }
            return s_Methods[type] = result;
        }

        internal static object Call(object target, int which)
        {
            MethodInfo m = Methods(target.GetType())[which];
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void Activate(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go is null || !go.m_ActiveInHierarchy)
                return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, Awake);
            }
            if (!c.m_Destroyed && go.m_ActiveInHierarchy && !c.m_EnableCalled && (!(c is Behaviour b) || b.m_Enabled))
            {
                c.m_EnableCalled = true;
                Call(c, OnEnable);
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                Call(c, OnDisable);
            }
            if (c is MonoBehaviour mb && (c.m_GameObject is null || !c.m_GameObject.m_ActiveInHierarchy))
                CoroutineScheduler.StopAll(mb);
        }

        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            if (!s_Messages.TryGetValue((type, name), out List<MethodInfo> list))
            {
                list = new List<MethodInfo>();
                for (Type t = type; t is object && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                            list.Add(m);
                    }
                }
                s_Messages[(type, name)] = list;
            }
            foreach (MethodInfo m in list)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (value != null ? ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value) : ps.Length == 0)
                    return m;
            }
            foreach (MethodInfo m in list)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (value != null ? ps.Length == 0 : !ps[0].ParameterType.IsValueType)
                    return m;
            }
            return null;
        }

        #endregion

        #region Registry, destroy, find

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static void RegisterComponent(Component c) => s_Components.Add(c);

        internal static void UnregisterComponent(Component c) => RemoveRef(s_Components, c);

        // List.Remove would use Object.Equals, which treats all destroyed objects as equal (Unity's null rule).
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
                list.RemoveAt(i);
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && (includeInactive || go.m_ActiveInHierarchy))
                        yield return go;
                }
                if (type == typeof(GameObject))
                    yield break;
            }
            foreach (Component c in s_Components.ToArray())
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed && c.m_GameObject is object && (includeInactive || c.m_GameObject.m_ActiveInHierarchy))
                    yield return c;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => s_PendingDestroy.Add((obj, Time.timeAsDouble + Math.Max(0f, delay)));

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = new List<Object>();
                for (int i = 0; i < s_PendingDestroy.Count; i++)
                {
                    if (s_PendingDestroy[i].time <= Time.timeAsDouble + 1e-9)
                    {
                        due.Add(s_PendingDestroy[i].obj);
                        s_PendingDestroy.RemoveAt(i--);
                    }
                }
                if (due.Count == 0)
                    return;
                foreach (Object o in due)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.m_Dying)
                    return;
                go.m_Dying = true;
                go.RefreshActive();
                var all = new List<GameObject>();
                CollectTree(go, all);
                foreach (GameObject g in all)
                {
                    g.m_Dying = true;
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c.m_Awoken && !c.m_Destroyed)
                            Call(c, OnDestroy);
                    }
                }
                go.transform.DetachFromParent();
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                        RemoveRef(s_Components, c);
                    }
                    g.m_Destroyed = true;
                    g.m_ActiveInHierarchy = false;
                    RemoveRef(s_Objects, g);
                }
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component comp)
            {
                GameObject owner = comp.m_GameObject;
                if (comp.m_EnableCalled)
                {
                    comp.m_EnableCalled = false;
                    Call(comp, OnDisable);
                }
                if (comp is MonoBehaviour mb)
                    CoroutineScheduler.StopAll(mb);
                if (comp.m_Awoken && !comp.m_Destroyed)
                    Call(comp, OnDestroy);
                comp.m_Destroyed = true;
                if (owner is object)
                    RemoveRef(owner.m_Components, comp);
                RemoveRef(s_Components, comp);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Call(obj, OnDisable);
                    Call(obj, OnDestroy);
                }
                obj.m_Destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children)
                CollectTree(child.gameObject, list);
        }

        // Destroys the root objects of every scene but DontDestroyOnLoad (single-mode scene load).
        internal static void UnloadSceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent is null && go.m_SceneHandle != SceneManager.DontDestroyHandle)
                    DestroyNow(go);
            }
        }

        #endregion

        #region Serializer emulation

        // Creates what Unity's serializer would: null serialized fields of UnityEvent, [Serializable] class,
        // array or List<T> type get an instance / empty collection; null strings become "".
        internal static void FillSerialized(object obj, int depth)
        {
            if (obj == null || depth > 7)
                return;
            for (Type t = obj.GetType(); !Object.IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(obj);
                    if (v == null)
                    {
                        if (ft == typeof(string))
                            v = "";
                        else if (IsSerializableClass(ft))
                            v = NewInstance(ft);
                        else if (ft.IsArray && ft.GetArrayRank() == 1 && IsSerializableElement(ft.GetElementType()))
                            v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (IsSerializableList(ft))
                            v = Activator.CreateInstance(ft);
                        if (v == null)
                            continue;
                        f.SetValue(obj, v);
                    }
                    if (IsSerializableClass(v.GetType()) && !(v is Events.UnityEventBase))
                        FillSerialized(v, depth + 1);
                    else if (v is IList list && (ft.IsArray || IsSerializableList(ft)))
                    {
                        Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        if (!IsSerializableClass(et))
                            continue;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null)
                                list[i] = NewInstance(et);
                            FillSerialized(list[i], depth + 1);
                        }
                    }
                }
            }
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && !typeof(Object).IsAssignableFrom(t) &&
            !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) &&
            t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        static bool IsSerializableList(Type t) =>
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableElement(t.GetGenericArguments()[0]);

        static bool IsSerializableElement(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t) ||
            (t.IsValueType && (t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false)));

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        #endregion
    }
}
