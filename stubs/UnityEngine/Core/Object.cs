// Stand-in for UnityEngine.Object (Unity engine, not available here): identity, Unity null semantics, Instantiate (reflection clone), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives each object an id from a static counter and makes destroyed objects compare equal to
    /// null through ==, Equals and the bool conversion. Instantiate rebuilds a GameObject tree
    /// first, recording every original-to-copy pair in an identity map, then copies component
    /// fields by reflection so references inside the tree point at the copies. Destroy,
    /// DestroyImmediate and the Find methods hand off to EngineLoop.
    /// </summary>
    public class Object
    {
        static int s_NextId;

        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = ++s_NextId;
        }

        public string name
        {
            get => this is Component c && c.m_GameObject is object ? c.m_GameObject.name : m_Name;
            set
            {
                if (this is Component c && c.m_GameObject is object)
                    c.m_GameObject.name = value;
                else
                    m_Name = value ?? "";
            }
        }

        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other) => other is Object o ? Same(this, o) : other == null && !IsAlive(this);

        public override string ToString() => IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";

        internal static bool IsAlive(Object o) => o is object && !o.m_Destroyed;

        static bool Same(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) => Same(a, b);

        public static bool operator !=(Object a, Object b) => !Same(a, b);

        public static implicit operator bool(Object o) => IsAlive(o);

        internal virtual Object CloneAsset(Dictionary<object, object> map)
        {
            var copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++s_NextId;
            copy.m_Destroyed = false;
            return copy;
        }

        #region Instantiate

        public static Object Instantiate(Object original) => Clone(original, null, false, false, default, default);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Clone(original, parent, instantiateInWorldSpace, false, default, default);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiate((Object)original, parent, worldPositionStays);

        static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
                return ScriptableObject.CloneInstance(so, map);
            if (!(original is GameObject) && !(original is Component))
            {
                Object asset = original.CloneAsset(map);
                asset.name = original.name + "(Clone)";
                return asset;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneStructure(source, null, map);
            var pairs = new List<KeyValuePair<object, object>>(map);
            foreach (var pair in pairs)
            {
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, pair.Value, map);
            }
            foreach (var pair in pairs)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    EngineLoop.FillSerialized(pair.Value, 0);
            }

            root.name = source.name + "(Clone)";
            Transform st = source.transform, rt = root.transform;
            if (parent is object)
            {
                rt.SetParentCore(parent, false, false);
                if (worldStays)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                }
            }
            else
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
            }
            if (setPose)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            root.RefreshActive();
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            map[src] = go;
            go.layer = src.layer;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            go.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform))
                go.ReplaceTransform(st.GetType());
            Transform t = go.transform;
            map[st] = t;
            t.CopyLocalFrom(st);
            CopyFields(st, t, map);
            if (parent is object)
                t.SetParentCore(parent, false, false);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.Attach(copy);
                map[c] = copy;
            }
            for (int i = 0; i < st.childCount; i++)
                CloneStructure(st.GetChild(i).gameObject, t, map);
            return go;
        }

        internal static bool IsEngineBase(Type t) =>
            t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field below the engine base classes is copied, private ones
                    // without SerializeField included, unless readonly, [NonSerialized] or a
                    // delegate; Unity's Instantiate carries over only serialized fields.
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), f.GetValue(dst), map));
                }
            }
        }

        static object CloneValue(object value, object fresh, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is ValueType)
                return value;
            if (value is Coroutine || value is IEnumerator)
                return fresh;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Object)
                return value;
            if (value is Events.UnityEventBase ev)
                return map[value] = ev.CloneFor(map);
            Type type = value.GetType();
            if (value is Array arr && arr.Rank == 1)
            {
                Type et = type.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                map[value] = copy;
                for (int i = 0; i < arr.Length; i++)
                    copy.SetValue(CloneValue(arr.GetValue(i), null, map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                    list.Add(CloneValue(item, null, map));
                return list;
            }
            if (EngineLoop.IsSerializableClass(type))
            {
                object copy = EngineLoop.NewInstance(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference, such as a Dictionary, takes the copy's own initial value, or
            // shares the original's instance when that is null; Unity leaves such fields as the
            // copy's constructor set them.
            return fresh ?? value;
        }

        #endregion

        #region Destroy and find

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
                EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// allowDestroyingAssets is ignored, so assets are destroyed too; Unity refuses to destroy
        /// an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsAlive(obj))
                EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsAlive(go))
                go.transform.root.gameObject.m_SceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in EngineLoop.FindAll(type, includeInactive))
                return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in EngineLoop.FindAll(typeof(T), false))
                list.Add((T)o);
            return list.ToArray();
        }

        #endregion
    }
}
