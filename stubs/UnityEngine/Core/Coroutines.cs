// Stand-in for Unity's coroutines (Unity engine, not available here): yield instructions, Coroutine, AsyncOperation and the scheduler the frame loop resumes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_Phase, m_Frame;
        internal long m_FixedStep;
        internal double m_Until;
        internal object m_Wait;

        internal Coroutine()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        /// <summary>
        /// allowSceneActivation is fixed at true in this stub and has no setter. In Unity it can be
        /// set to false, which holds a scene load back from activating until it is set to true
        /// again.
        /// </summary>
        public bool allowSceneActivation { get; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                    value?.Invoke(this);
                else
                    m_Completed += value;
            }
            remove => m_Completed -= value;
        }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            handlers?.Invoke(this);
        }
    }

    internal static class CoroutineScheduler
    {
        internal const int FramePhase = 0, FixedPhase = 1, EndOfFramePhase = 2;

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static long s_FixedSteps;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner))
                    Stop(co);
            }
        }

        internal static void Clear() => s_Running.Clear();

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(co);
                    return;
                }
                if (co.m_Done)
                    return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                        Stop(co);
                    continue;
                }
                object current = top.Current;
                co.m_Frame = Time.frameCount;
                co.m_FixedStep = s_FixedSteps;
                co.m_Wait = current;
                co.m_Phase = FramePhase;
                co.m_Until = 0;
                switch (current)
                {
                    case WaitForSeconds w:
                        co.m_Until = Time.timeAsDouble + w.m_Seconds;
                        co.m_Wait = null;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Phase = EndOfFramePhase;
                        co.m_Wait = null;
                        return;
                    case WaitForFixedUpdate _:
                        co.m_Phase = FixedPhase;
                        co.m_Wait = null;
                        return;
                    case CustomYieldInstruction _:
                    case Coroutine _:
                    case AsyncOperation _:
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        co.m_Wait = null;
                        return;
                }
            }
        }

        static bool IsReady(Coroutine co, int phase)
        {
            if (co.m_Phase != phase)
                return false;
            if (phase == FixedPhase)
                return s_FixedSteps > co.m_FixedStep;
            if (phase == EndOfFramePhase)
                return true;
            if (Time.frameCount <= co.m_Frame || Time.timeAsDouble + 1e-9 < co.m_Until)
                return false;
            switch (co.m_Wait)
            {
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.m_Done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        internal static void Resume(int phase)
        {
            if (phase == FixedPhase)
                s_FixedSteps++;
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done)
                    continue;
                MonoBehaviour owner = co.m_Owner;
                if (!Object.IsAlive(owner) || owner.m_GameObject is null || !owner.m_GameObject.m_ActiveInHierarchy)
                {
                    Stop(co);
                    continue;
                }
                if (IsReady(co, phase))
                    Step(co);
            }
        }
    }
}
