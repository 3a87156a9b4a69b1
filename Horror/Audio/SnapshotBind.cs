/*
 * A serializable pair that ties a mixer snapshot to an AudioMode; AudioManager.SelectMode looks
 * binds up by mode.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Horror.Audio
{
    [System.Serializable]
    public class SnapshotBind
    {
        [SerializeField]
        private AudioMixerSnapshot m_Snapshot;
        [SerializeField]
        private AudioMode m_Mode;

        public AudioMixerSnapshot Snapshot => m_Snapshot;
        public AudioMode Mode => m_Mode;
    }
}
