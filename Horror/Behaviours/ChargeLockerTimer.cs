using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Behaviours
{
    [Serializable]
    public class ChargeLockerTimer : MonoBehaviour
	{
		/// <summary>
		/// ~Timer event~
		/// </summary>
		[Serializable]
		public class TimerEvent : UnityEvent<ChargeLockerTimer> { }
		[SerializeField]
		private TimerEvent m_OnStartEvent = new TimerEvent();
		[SerializeField]
		private TimerEvent m_OnStopEvent = new TimerEvent();
		[SerializeField]
		private TimerEvent m_OnTickEvent = new TimerEvent();

		/// <summary>
		/// ~Default timer interval~
		/// </summary>
		[SerializeField]
		public float interval;

		/// <summary>
		/// ~Current coroutine~
		/// </summary>
		private Coroutine m_Coroutine;
		/// <summary>
		/// ~Remaining interval time~
		/// </summary>
		private float m_TempTimerInterval = 0;

		public TimerEvent OnStartEvent => m_OnStartEvent;

		public TimerEvent OnStopEvent => m_OnStopEvent;

		public TimerEvent OnTickEvent => m_OnTickEvent;

		/// <summary>
		/// A disabled component reports not running even though its coroutine handle is kept.
		/// </summary>
		public bool IsRunning => isActiveAndEnabled && m_Coroutine != null;

		/// <summary>
		/// ~Timer progress percentage (1 - 100%) -> timer progress -> (0 - 0%)~
		/// </summary>
		public float Progress => m_TempTimerInterval / interval;

		protected virtual void OnEnable()
		{
			// Unity stops coroutines when a component is disabled; this restarts with the
			// remaining time, but only when a handle was left set.
			ResumeTimer();
		}

		public void StopTimer()
		{
			if(m_Coroutine == null)
			{
				return;
			}
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
			OnTimerStop();
		}

		public void StartTimer()
		{
			// Restarting raises the stop event for the previous run before the new start event.
			StopTimer();

			m_Coroutine = StartCoroutine(TimerRoutine(interval));
			OnTimerStart();
		}

		protected void ResumeTimer()
		{
			if (m_Coroutine == null)
			{
				return;
			}
			// No start event fires here, because it continues a run.
			m_Coroutine = StartCoroutine(TimerRoutine(m_TempTimerInterval));
		}

		protected virtual void OnTimerStart()
		{
			OnStartEvent.Invoke(this);
		}

		protected virtual void OnTimerStop()
		{
			OnStopEvent.Invoke(this);
		}

		protected virtual void OnTimerTick()
		{
			OnTickEvent.Invoke(this);
		}

		private IEnumerator TimerRoutine(float interval)
		{
			m_TempTimerInterval = interval;

			// At least one tick and one yield, so an interval of zero or less also ends after the
			// handle is stored. The tick fires after the decrement, so the last tick can report a
			// negative remaining time.
			do
			{
				m_TempTimerInterval -= Time.deltaTime;

				OnTimerTick();
				yield return true;
			}
			while (m_TempTimerInterval > 0);

			// Raises the stop event and clears the handle when the countdown ends.
			StopTimer();

			yield break;
		}
	}
}
