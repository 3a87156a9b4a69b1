/*
 * Fades a chase track in and out as the sibling MonsterAI enters or leaves its Chase state. Awake
 * subscribes to the AI's state-change event and silences the source at once. Each change of the
 * chase flag stops any running fade. When the monster's settings enable chase audio, it then
 * starts a coroutine that eases the volume toward the max volume or zero. The fade coroutine and
 * the stop helper share m_Coroutine, so only one fade runs at a time.
 */
using Horror.Actors;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.AI
{
    [Serializable]
    [RequireComponent(typeof(MonsterAI))]
    public class ChasingMusic : MonoBehaviour
    {
        [SerializeField]
        public AudioSource audioSource;

        private MonsterAI m_MonsterAI;
        private bool m_MusicState;
        private float m_Velocity;
        private Coroutine m_Coroutine;

        [SerializeField]
        [Range(0, 1)]
        public float musicMaxVolume = 1;
        [SerializeField]
        public float fadeInTime = 1;
        [SerializeField]
        public float fadeOutTime = 1;

        /// <summary>
        /// Each frame of a fade shortens the SmoothDamp time by this much, so a 1-second fade uses
        /// 1, 0.9925, 0.985 and so on, pulling the volume in faster as it goes.
        /// </summary>
        private float m_SmoothTimeDecreaseStep = 0.0075f;

        protected virtual void Awake()
        {
            m_MonsterAI = GetComponent<MonsterAI>();
            m_MonsterAI.OnStateChangedEvent.AddListener(OnStateChanged);
            SetAudioParametersImmediate();
        }

        private void OnStateChanged()
        {
            SetMusicState(m_MonsterAI.State == MonsterAIState.Chase);
        }

        private void SetMusicState(bool state)
        {
            // Only a real change restarts the fade, so repeated non-chase states leave a running
            // fade-out alone.
            if (m_MusicState == state)
                return;

            m_MusicState = state;
            StopMusicUpdater();

            // With chase audio disabled, the running fade is stopped and the volume stays wherever
            // it was.
            if (m_MonsterAI.Motor.Settings.chaseAudioEnabled)
                StartMusicUpdater();
        }

        private void StartMusicUpdater()
        {
            m_Coroutine = StartCoroutine(MusicVolumeUpdater(
                m_MusicState ? fadeInTime : fadeOutTime,
                m_MusicState ? musicMaxVolume : 0));
        }

        private void SetAudioParametersImmediate()
        {
            audioSource.volume = m_MusicState ? musicMaxVolume : 0;
        }

        private void StopMusicUpdater()
        {
            if (m_Coroutine == null)
                return;

            StopCoroutine(m_Coroutine);
            m_Coroutine = null;
        }

        private IEnumerator MusicVolumeUpdater(float smoothTime, float targetVolume)
        {
            float targetSmoothTime = smoothTime;
            m_Velocity = 0;

            while (true)
            {
                audioSource.volume = Mathf.SmoothDamp(audioSource.volume, targetVolume, ref m_Velocity, targetSmoothTime);

                if (audioSource.volume == targetVolume)
                    break;

                targetSmoothTime -= m_SmoothTimeDecreaseStep;
                yield return null;
            }

            // Snaps the volume to the value for the current flag and clears the handle, so a later
            // SetMusicState has no finished coroutine to stop.
            SetAudioParametersImmediate();
            StopMusicUpdater();
        }
    }
}
