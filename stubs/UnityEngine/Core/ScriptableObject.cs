// Stand-in for UnityEngine.ScriptableObject (Unity engine, not available here): data objects with serialized-field creation, Awake and OnEnable at creation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type) => Create(type, null);

        // Creates the instance, lets `fill` set field values (Resources), then runs Awake and OnEnable.
        internal static ScriptableObject Create(Type type, Action<ScriptableObject> fill)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("ScriptableObject.CreateInstance: cannot create '" + type + "'");
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            fill?.Invoke(so);
            EngineLoop.FillSerialized(so, 0);
            EngineLoop.Call(so, EngineLoop.Awake);
            EngineLoop.Call(so, EngineLoop.OnEnable);
            return so;
        }

        internal static ScriptableObject CloneInstance(ScriptableObject original, Dictionary<object, object> map)
        {
            return Create(original.GetType(), so =>
            {
                map[original] = so;
                CopyFields(original, so, map);
                so.name = original.name + "(Clone)";
            });
        }
    }
}
