/*
 * Unity component that waits Interval milliseconds in a coroutine, then raises OnFinish, once or
 * repeatedly when repeat is set. The held coroutine handle is the running state: StartTimer
 * replaces it, StopTimer stops and clears it, and a one-shot run clears it before firing. With
 * destroyOnFinish the component is destroyed after a finish.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Rise.Timers
{
    [Serializable]
    public sealed class Timer : MonoBehaviour, ITimer
    {
        [SerializeField] public bool destroyOnFinish = false;
        [SerializeField] public bool startOnAwake = false;
        [SerializeField] public bool repeat = false;
        [SerializeField] float m_Interval;

        [SerializeField] private TimerEvent m_OnFinish = new TimerEvent();

        private bool m_Disposed = false;

        private Coroutine m_TimerCoroutine;

        /// <summary>
        /// Running means a coroutine handle is held; StopTimer and a one-shot's finish clear it.
        /// </summary>
        public bool IsRunning => m_TimerCoroutine != null;
        public float Interval { get => m_Interval; set => m_Interval = value; }
        public TimerEvent OnFinish => m_OnFinish;

        // Life-cycle Functions
        private void Awake()
        {
            if (startOnAwake)
            {
                StartTimer();
            }
        }
        private void OnEnable()
        {
            // A handle left behind when the coroutine was stopped by deactivating the GameObject
            // still reads as running, so the timer restarts here from a full interval.
            if (IsRunning)
            {
                StartTimer();
            }
        }

        public void StartTimer()
        {
            if (IsRunning)
            {
                StopTimer();
            }
            m_TimerCoroutine = StartCoroutine(CreateTimerRoutine());
        }
        public void StopTimer()
        {
            if (m_TimerCoroutine == null) return;
            StopCoroutine(m_TimerCoroutine);
            m_TimerCoroutine = null;
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            Destroy(this);
        }

        private void Finished()
        {
            OnFinish.Invoke();
            if (destroyOnFinish)
            {
                Destroy(this);
            }
        }

        private IEnumerator CreateTimerRoutine()
        {
            do
            {
                // Interval is in milliseconds; for example, 1500 waits 1.5 seconds.
                yield return new WaitForSeconds(Interval / 1000.0f);
                // Cleared before Finished, so OnFinish listeners see IsRunning as false and can
                // call StartTimer without stopping the coroutine that is calling them.
                if (!repeat) m_TimerCoroutine = null;
                Finished();
            } while (repeat);
        }
    }

    [Serializable]
    public class TimerEvent : UnityEngine.Events.UnityEvent { }
}
