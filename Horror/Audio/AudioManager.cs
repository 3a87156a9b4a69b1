/*
 * Controls the global audio mixer through a lazily created instance that survives scene loads. It
 * switches mixer snapshots by AudioMode and sets the master volume. Awake caches the snapshots and
 * a weight array of the same length, both in bind order. SelectMode gives the chosen snapshot
 * weight 1 and every other snapshot 0, then transitions with no delay.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.Audio;

namespace Horror.Audio
{
    [System.Serializable]
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager m_Instance;

        [SerializeField]
        private AudioMixer m_AudioMixer;
        [SerializeField]
        private SnapshotBind[] m_SnapshotBinds;

        private AudioMixerSnapshot[] m_Snapshots;
        private float[] m_Weights;
        
        public static AudioManager Instance
        {
            get
            {
                // The first access instantiates the prefab named AudioManager from a Resources
                // folder; Start then marks it to survive scene loads.
                return m_Instance ?? (m_Instance = Instantiate(Resources.Load<AudioManager>("AudioManager")));
            }
        }

        public AudioMixer AudioMixer => m_AudioMixer;
        public SnapshotBind[] SnapshotBinds => m_SnapshotBinds;

        protected virtual void Awake()
        {
            m_Snapshots = SnapshotBinds.Select(b => b.Snapshot).ToArray();
            m_Weights = Enumerable.Repeat(0f, m_Snapshots.Length).ToArray();
        }

        protected virtual void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void SelectMode(AudioMode mode)
        {
            var targetBind = SnapshotBinds.FirstOrDefault(b => b.Mode == mode);
            if (targetBind == null)
            {
                // A mode with no bind throws instead of leaving the mix unchanged.
                throw new System.NullReferenceException($"Snapshot {mode} not found");
            }

            for (var i = 0; i < m_SnapshotBinds.Length; i++)
            {
                var snapshot = m_Snapshots[i];
                // Snapshots are compared by reference, so binds that share one snapshot all get
                // weight 1.
                m_Weights[i] = snapshot == targetBind.Snapshot ? 1f : 0f;
            }

            m_AudioMixer.TransitionToSnapshots(m_Snapshots, m_Weights, 0f);
        }

        public void SetMasterVolume(float volume)
        {
            volume = Mathf.Clamp01(volume);
            // Converts linear 0..1 to decibels: 0.5 gives about -6 dB and 1 gives 0 dB. At 0,
            // Log10 returns negative infinity, which is clamped to -80 dB.
            SetMasterVolumeDB(Mathf.Clamp(Mathf.Log10(volume) * 20f, -80f, 0f));
        }

        public void SetMasterVolumeDB(float db)
        {
            // The mixer must expose a parameter named MasterVolume.
            AudioMixer.SetFloat("MasterVolume", db);
        }
    }
}
