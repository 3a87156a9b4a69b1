/*
 * Fades an AudioSource's volume toward a target scaled by volumeLimit, using one coroutine at a
 * time. Each new SetVolume stops the running fade first, and OnDestroy stops any fade still
 * running.
 */
using UnityEngine;

namespace Horror.Audio
{
    [System.Serializable]
    public class AudioSourceControl : MonoBehaviour
    {
        [SerializeField]
        public AudioSource audioSource;
        [SerializeField]
        public float smoothTime = 0.5f;
        [SerializeField]
        public float volumeLimit = 1f;
        [SerializeField]
        public float startVolume = 1f;

        private float m_Velocity;
        private Coroutine m_Coroutine;

        private void Start()
        {
            audioSource.volume = startVolume;
        }

        private void OnDestroy()
        {
            StopVolumeCoroutine();
        }

        public void SetVolume(float volume)
        {
            StopVolumeCoroutine();
            // Input is a fraction of volumeLimit: with a limit of 0.8, an input of 0.5 gives 0.4.
            // Lerp clamps, so inputs below 0 give 0 and inputs above 1 give the limit.
            var derivedVolume = Mathf.Lerp(0, volumeLimit, volume);
            m_Coroutine = StartCoroutine(SmoothVolume(derivedVolume));
        }

        private System.Collections.IEnumerator SmoothVolume(float volume)
        {
            // The loop runs only while the volume is more than 0.05 below the target and then
            // snaps to it. A fade to a lower volume therefore jumps there at once.
            var dstVolume = volume - 0.05f;
            while (audioSource.volume < dstVolume)
            {
                // m_Velocity carries SmoothDamp's speed between frames and is not reset between
                // fades.
                audioSource.volume = Mathf.SmoothDamp(audioSource.volume, volume, ref m_Velocity, smoothTime);
                yield return null;
            }

            audioSource.volume = volume;
            m_Coroutine = null;
        }

        private void StopVolumeCoroutine()
        {
            if (m_Coroutine != null)
            {
                StopCoroutine(m_Coroutine);
                m_Coroutine = null;
            }
        }
    }
}
