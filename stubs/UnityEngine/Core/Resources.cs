// Stand-in for UnityEngine.Resources (Unity engine, not available here): loads plain JSON assets from <app>/Resources, once, cached.
//
// File: <AppContext.BaseDirectory>/Resources/<path>.json (the build copies Horror/Resources/** there).
// Either an asset (ScriptableObject, or any other Object type such as art):
//   { "type": "Full.Type.Name", "name": "optional", "fields": { "m_Field": value, ... } }
// or a prefab (its objects are inactive templates outside any scene; Instantiate makes the live copy):
//   { "prefab": { "name": "Root", "active": true, "layer": 0, "tag": "Untagged",
//                 "position": [x,y,z], "rotation": [x,y,z] (euler, local), "scale": [x,y,z],
//                 "components": [ { "type": "Full.Type.Name", "enabled": true, "fields": { ... } } ],
//                 "children": [ same shape ... ] } }
// Load<GameObject> gives the prefab root, Load<SomeComponent> that component of the root.
// Field values (fields found by their declared name, any access, base classes too; else a settable property):
//   numbers, strings, bools; enums by name ("A, B" for flags) or number; Vector2/3/4, Color, Rect, Keyframe... as
//   arrays of numbers (matching constructor); Quaternion as [x,y,z] euler or [x,y,z,w]; LayerMask as a number;
//   [Serializable] classes and structs as objects; arrays and List<T> as arrays; AnimationCurve as [[time,value],...];
//   other assets as { "asset": "path/in/Resources" } (missing art such as Sprite/AudioClip/Texture2D becomes a blank
//   placeholder named after the path); objects of the same prefab as { "ref": "Child/Path" } ("" = root), with
//   "component": "Type.Name" to pick a component; a UnityEvent as
//   { "calls": [ { "target": <asset or ref>, "method": "Name", "arg": value (optional) } ] }.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Resolves a load by normalizing the path, checking the cache, and otherwise parsing one JSON
    /// file; As then narrows the result to the requested type or to a component of a prefab root.
    /// Prefab nodes are all built first, with each component's field data queued in pending and
    /// assigned only once the whole tree exists, so a ref can name any object in it. ResolveObject
    /// loads other assets recursively through the same cache.
    /// </summary>
    public static class Resources
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance) => As(LoadAsset(path), systemTypeInstance);

        internal static void ClearCache() => s_Cache.Clear();

        static Object As(Object asset, Type type)
        {
            if (!Object.IsAlive(asset))
                return null;
            if (type.IsInstanceOfType(asset))
                return asset;
            return asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface) ? go.GetComponent(type) : null;
        }

        static string Normalize(string path)
        {
            // Backslashes, an Assets/Resources/ or Resources/ prefix and a .json ending are
            // tolerated, so "Resources/Items/Key.json" finds Items/Key; Unity expects a path
            // relative to a Resources folder with no extension.
            path = path.Replace('\\', '/').Trim('/');
            foreach (string prefix in new[] { "Assets/Resources/", "Resources/" })
            {
                if (path.StartsWith(prefix))
                    path = path.Substring(prefix.Length);
            }
            return path.EndsWith(".json") ? path.Substring(0, path.Length - 5) : path;
        }

        static Object LoadAsset(string path)
        {
            path = Normalize(path);
            if (s_Cache.TryGetValue(path, out Object cached))
                return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            s_Cache[path] = null;
            if (!File.Exists(file))
                return null;
            try
            {
                var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options);
                JsonElement root = doc.RootElement;
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (root.TryGetProperty("prefab", out JsonElement prefab))
                    return BuildPrefab(prefab, path);
                Type type = FindType(root.GetProperty("type").GetString());
                if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
                    throw new FormatException("unknown asset type " + root.GetProperty("type"));
                root.TryGetProperty("fields", out JsonElement fields);
                if (root.TryGetProperty("name", out JsonElement n))
                    name = n.GetString();
                if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    return ScriptableObject.Create(type, so =>
                    {
                        s_Cache[path] = so;
                        so.name = name;
                        Assign(so, fields, null);
                    });
                }
                var asset = (Object)Activator.CreateInstance(type, true);
                s_Cache[path] = asset;
                asset.name = name;
                Assign(asset, fields, null);
                return asset;
            }
            catch (Exception e)
            {
                // A file that fails to parse or names an unknown type logs an error and gives
                // null. Because that null stays cached, later loads of the path return null with
                // no further message until ClearCache. Unity has no such runtime parse step.
                Debug.LogError("Resources: cannot load '" + path + "': " + e.Message);
                s_Cache[path] = null;
                return null;
            }
        }

        #region Prefabs

        static GameObject BuildPrefab(JsonElement data, string path)
        {
            var pending = new List<(object target, JsonElement fields)>();
            GameObject root = BuildNode(data, null, pending);
            s_Cache[path] = root;
            foreach (var (target, fields) in pending)
                Assign(target, fields, root);
            foreach (var (target, _) in pending)
                EngineLoop.FillSerialized(target, 0);
            return root;
        }

        static GameObject BuildNode(JsonElement data, Transform parent, List<(object, JsonElement)> pending)
        {
            var go = new GameObject(data.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
            if (data.TryGetProperty("active", out JsonElement active))
                go.m_ActiveSelf = active.GetBoolean();
            if (data.TryGetProperty("layer", out JsonElement layer))
                go.layer = layer.GetInt32();
            if (data.TryGetProperty("tag", out JsonElement tag))
                go.tag = tag.GetString();
            if (data.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement entry in components.EnumerateArray())
                {
                    Type type = FindType(entry.GetProperty("type").GetString());
                    if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogError("Resources: unknown component type " + entry.GetProperty("type") + " on " + go.name);
                        continue;
                    }
                    Component c;
                    if (typeof(Transform).IsAssignableFrom(type))
                        c = go.ReplaceTransform(type);
                    else
                    {
                        c = (Component)Activator.CreateInstance(type, true);
                        go.Attach(c);
                    }
                    if (c is Behaviour b && entry.TryGetProperty("enabled", out JsonElement enabled))
                        b.m_Enabled = enabled.GetBoolean();
                    pending.Add((c, entry.TryGetProperty("fields", out JsonElement fields) ? fields : default));
                }
                foreach (Component c in go.m_Components.ToArray())
                    go.AddRequired(c.GetType());
            }
            Transform t = go.transform;
            if (parent is object)
                t.SetParentCore(parent, false, false);
            t.localPosition = data.TryGetProperty("position", out JsonElement p) ? (Vector3)Convert(p, typeof(Vector3), null, null) : Vector3.zero;
            t.localRotation = data.TryGetProperty("rotation", out JsonElement r) ? (Quaternion)Convert(r, typeof(Quaternion), null, null) : Quaternion.identity;
            t.localScale = data.TryGetProperty("scale", out JsonElement s) ? (Vector3)Convert(s, typeof(Vector3), null, null) : Vector3.one;
            if (data.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                    BuildNode(child, t, pending);
            }
            return go;
        }

        #endregion

        #region Values

        static void Assign(object target, JsonElement fields, GameObject root)
        {
            if (fields.ValueKind != JsonValueKind.Object)
                return;
            foreach (JsonProperty prop in fields.EnumerateObject())
            {
                if (target is Behaviour b && prop.Name == "enabled")
                {
                    b.m_Enabled = prop.Value.GetBoolean();
                    continue;
                }
                FieldInfo f = null;
                PropertyInfo p = null;
                for (Type t = target.GetType(); t is object && f == null && p == null; t = t.BaseType)
                {
                    f = t.GetField(prop.Name, AnyInstance);
                    p = f == null ? t.GetProperty(prop.Name, AnyInstance) : null;
                }
                // Unlike Unity's serializer, which fills only public or [SerializeField] fields,
                // any instance field found by name is set here, private, readonly or
                // [NonSerialized] ones included. When no field matches, a settable property is
                // used.
                if (f is object)
                    f.SetValue(target, Convert(prop.Value, f.FieldType, f.GetValue(target), root));
                else if (p is object && p.CanWrite)
                    p.SetValue(target, Convert(prop.Value, p.PropertyType, p.CanRead ? p.GetValue(target) : null, root));
                else
                    Debug.LogWarning("Resources: no field '" + prop.Name + "' on " + target.GetType().FullName);
            }
        }

        static object Convert(JsonElement v, Type type, object current, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null || v.ValueKind == JsonValueKind.Undefined)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                return ResolveObject(v, type, root);
            if (type == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
            if (type == typeof(bool))
                return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString().Replace('|', ','), true) : Enum.ToObject(type, v.GetInt64());
            // Numbers pass through double, so an int field given 2.5 gets 2 and one given 3.5 gets
            // 4 by round-to-even, and a long beyond 2^53 loses its low digits.
            if (type.IsPrimitive || type == typeof(decimal))
                return v.ValueKind == JsonValueKind.String && type == typeof(char) ? v.GetString()[0] :
                    System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (typeof(UnityEventBase).IsAssignableFrom(type))
                return ConvertEvent(v, (UnityEventBase)(current ?? Activator.CreateInstance(type, true)), root);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                var arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                    arr.SetValue(Convert(item, et, null, root), i++);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray())
                    list.Add(Convert(item, et, null, root));
                return list;
            }
            if (type == typeof(Quaternion) && v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3)
                return Quaternion.Euler(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle());
            if (v.ValueKind == JsonValueKind.Array)
                return Construct(v, type, root);
            if (v.ValueKind == JsonValueKind.Number)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsPrimitive)
                        return m.Invoke(null, new[] { System.Convert.ChangeType(v.GetDouble(), m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
                }
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object instance = current ?? EngineLoop.NewInstance(type);
                Assign(instance, v, root);
                return instance;
            }
            throw new FormatException("cannot read " + v + " as " + type.Name);
        }

        // A JSON array as a constructor call: numeric parameters of that count, or one array parameter.
        static object Construct(JsonElement v, Type type, GameObject root)
        {
            int count = v.GetArrayLength();
            foreach (ConstructorInfo ctor in type.GetConstructors())
            {
                ParameterInfo[] ps = ctor.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType.IsArray && !ps[0].ParameterType.GetElementType().IsPrimitive)
                    return ctor.Invoke(new[] { Convert(v, ps[0].ParameterType, null, root) });
                if (ps.Length != count || !Array.TrueForAll(ps, x => x.ParameterType.IsPrimitive))
                    continue;
                var args = new object[count];
                for (int i = 0; i < count; i++)
                    args[i] = Convert(v[i], ps[i].ParameterType, null, root);
                return ctor.Invoke(args);
            }
            throw new FormatException("no constructor of " + type.Name + " takes " + v);
        }

        static UnityEventBase ConvertEvent(JsonElement v, UnityEventBase ev, GameObject root)
        {
            JsonElement calls = v.ValueKind == JsonValueKind.Object && v.TryGetProperty("calls", out JsonElement c) ? c : v;
            if (calls.ValueKind != JsonValueKind.Array)
                return ev;
            foreach (JsonElement call in calls.EnumerateArray())
            {
                var target = (Object)ResolveObject(call.GetProperty("target"), typeof(Object), root);
                string method = call.GetProperty("method").GetString();
                object arg = null;
                bool hasArg = call.TryGetProperty("arg", out JsonElement a);
                if (hasArg && target is object)
                {
                    foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name == method && m.GetParameters().Length == 1)
                        {
                            arg = Convert(a, m.GetParameters()[0].ParameterType, null, root);
                            break;
                        }
                    }
                }
                ev.AddPersistentCall(target, method, arg, hasArg);
            }
            return ev;
        }

        static object ResolveObject(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.String || v.TryGetProperty("asset", out JsonElement _))
            {
                string path = Normalize(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetProperty("asset").GetString());
                Object found = As(LoadAsset(path), type);
                if (found is object || s_Cache[path] is object)
                    return found;
                if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) ||
                    typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
                {
                    Debug.LogWarning("Resources: missing asset '" + path + "' for " + type.Name);
                    return null;
                }
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
                return s_Cache[path] = placeholder;
            }
            if (!v.TryGetProperty("ref", out JsonElement r) || root is null)
                throw new FormatException("expected { \"asset\": .. } or a prefab { \"ref\": .. } for " + type.Name + ", got " + v);
            string refPath = r.GetString();
            Transform t = root.transform.Find(refPath);
            if (t is null)
                throw new FormatException("no object '" + refPath + "' in prefab " + root.name);
            if (v.TryGetProperty("component", out JsonElement comp))
            {
                return t.gameObject.GetComponent(FindType(comp.GetString()) ?? throw new FormatException("unknown component " + comp));
            }
            if (type == typeof(GameObject) || type == typeof(Object))
                return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        #endregion

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (s_Types.TryGetValue(name, out Type found))
                return found;
            found = Type.GetType(name);
            for (int pass = 0; pass < 2 && found == null; pass++)
            {
                if (pass == 1)
                {
                    try
                    {
                        Assembly.Load("Horror");
                    }
                    catch (Exception)
                    {
                    }
                }
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    found = asm.GetType(name);
                    if (found == null && !name.Contains("."))
                    {
                        try
                        {
                            found = Array.Find(asm.GetTypes(), x => x.Name == name);
                        }
                        catch (ReflectionTypeLoadException)
                        {
                        }
                    }
                    if (found is object)
                        break;
                }
            }
            return s_Types[name] = found;
        }
    }
}
