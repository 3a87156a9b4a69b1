/*
 * Keeps at most one coroutine running from a routine factory. Run stops any earlier run and starts
 * a fresh enumerator, and Stop ends the current one and forgets it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Horror
{
    public class CoroutineWorker
    {
        private readonly Func<IEnumerator> m_Routine;
        private Coroutine m_Coroutine;

        /// <summary>
        /// The delegate must be an instance method of a MonoBehaviour; otherwise Owner is null and
        /// Run throws.
        /// </summary>
        public CoroutineWorker(Func<IEnumerator> routine)
        {
            m_Routine = routine;
        }

        // The routine runs on the behaviour whose method was passed in.
        private MonoBehaviour Owner => m_Routine.Target as MonoBehaviour;

        public void Run()
        {
            Stop();
            m_Coroutine = Owner.StartCoroutine(m_Routine());
        }

        public void Stop()
        {
            if (m_Coroutine == null)
            {
                return;
            }

            Owner.StopCoroutine(m_Coroutine);
            m_Coroutine = null;
        }
    }
}
