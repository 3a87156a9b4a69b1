// Stand-in for UnityEngine.Events (Unity engine, not available here): UnityEvent with runtime listeners and persistent calls (from Resources data).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
            public bool hasArgument;
        }

        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null)
                m_Calls.Add(call);
        }

        /// <summary>
        /// Only the most recently added matching listener is removed here, so a listener added
        /// twice still runs once after one RemoveListener. Unity's RemoveListener drops every
        /// runtime call that matches the target and method.
        /// </summary>
        protected void RemoveCall(Delegate call)
        {
            int i = m_Calls.LastIndexOf(call);
            if (i >= 0)
                m_Calls.RemoveAt(i);
        }

        // Runs the persistent calls, then returns the runtime listeners to run (a snapshot).
        protected Delegate[] BeginInvoke(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                InvokePersistent(call, args);
            return m_Calls.ToArray();
        }

        static void InvokePersistent(PersistentCall call, object[] args)
        {
            if (!Object.IsAlive(call.target) || string.IsNullOrEmpty(call.method))
                return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MethodInfo m in call.target.GetType().GetMethods(flags))
            {
                if (m.Name != call.method)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] pass = null;
                if (call.hasArgument)
                {
                    if (ps.Length != 1 || (call.argument != null && !ps[0].ParameterType.IsInstanceOfType(call.argument)))
                        continue;
                    pass = new[] { call.argument };
                }
                else if (ps.Length == args.Length && ps.Length > 0)
                    pass = args;
                else if (ps.Length != 0)
                    continue;
                m.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, pass, null);
                return;
            }
            Debug.LogError("UnityEvent: no method " + call.method + " on " + call.target);
        }

        internal void AddPersistentCall(Object target, string method, object argument, bool hasArgument) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument, hasArgument = hasArgument });

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall c in m_PersistentCalls)
            {
                object target = c.target is object && map.TryGetValue(c.target, out object mapped) ? mapped : c.target;
                copy.AddPersistentCall((Object)target, c.method, c.argument, c.hasArgument);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke()
        {
            foreach (Delegate d in BeginInvoke())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in BeginInvoke(arg0))
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
