// Stand-in for UnityEngine AudioSource, AudioClip, AudioListener and UnityEngine.Audio mixers (Unity engine, not available here): silent playback that lasts the clip's length; mixers keep parameters and snapshot weights.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples = 44100;
        [SerializeField] private int m_Frequency = 44100;

        AudioClip()
        {
        }

        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        /// <summary>
        /// The channels and stream arguments are ignored and nothing is checked, where Unity
        /// rejects a length, channel count or frequency that is not positive; a frequency of 0 or
        /// less here gives a clip whose length is 0.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
    }

    public sealed class AudioListener : Behaviour
    {
        static AudioListener()
        {
            EngineLoop.OnReset += () => pause = false;
        }

        public static bool pause { get; set; }
    }

    // Playback runs on unscaled time like Unity's audio (Time.timeScale does not slow it); AudioListener.pause halts it.
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_IgnoreListenerPause;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private float m_Time;
        [NonSerialized] private readonly List<float> m_OneShots = new List<float>();

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public float pitch
        {
            get => m_Pitch;
            set => m_Pitch = Mathf.Clamp(value, -3f, 3f);
        }

        public bool isPlaying => (m_Playing && !m_Paused) || m_OneShots.Count > 0;

        bool CanPlay(string what)
        {
            if (isActiveAndEnabled)
                return true;
            Debug.LogWarning("Can not " + what + " a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (!CanPlay("play") || m_Clip == null)
                return;
            m_Playing = true;
            m_Paused = false;
            m_Time = 0f;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShots.Clear();
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null)
                Play();
        }

        private void OnDisable() => Stop();

        private void Update()
        {
            if (AudioListener.pause && !m_IgnoreListenerPause)
                return;
            float dt = Time.unscaledDeltaTime * Mathf.Abs(m_Pitch);
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                m_OneShots[i] -= dt;
                if (m_OneShots[i] <= 0f)
                    m_OneShots.RemoveAt(i);
            }
            if (!m_Playing || m_Paused || m_Clip == null)
                return;
            m_Time += dt;
            float length = m_Clip.length;
            if (m_Time < length)
                return;
            if (m_Loop && length > 0f)
                m_Time %= length;
            else
                Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [SerializeField] private AudioMixerSnapshot[] m_Snapshots = new AudioMixerSnapshot[0];
        // Names of the exposed parameters; when the list is empty every name is taken as exposed.
        [SerializeField] private string[] m_ExposedParameters = new string[0];
        [NonSerialized] private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        [NonSerialized] private readonly Dictionary<AudioMixerSnapshot, float> m_Weights = new Dictionary<AudioMixerSnapshot, float>();

        protected AudioMixer()
        {
        }

        bool IsExposed(string name) => m_ExposedParameters == null || m_ExposedParameters.Length == 0 || Array.IndexOf(m_ExposedParameters, name) >= 0;

        public bool SetFloat(string name, float value)
        {
            if (!IsExposed(name))
                return false;
            m_Values[name] = value;
            return true;
        }

        /// <summary>
        /// An exposed name that was never set returns true with value 0 here, whereas Unity returns
        /// the value the mixer asset holds; with an empty exposed list an unset name returns false
        /// even though SetFloat accepts any name.
        /// </summary>
        public bool GetFloat(string name, out float value)
        {
            if (m_Values.TryGetValue(name, out value))
                return true;
            return m_ExposedParameters != null && Array.IndexOf(m_ExposedParameters, name) >= 0;
        }

        // The blend is applied at once (the transition time is not waited for); snapshots not listed get weight 0.
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            m_Weights.Clear();
            for (int i = 0; i < snapshots.Length && i < weights.Length; i++)
            {
                if (snapshots[i] != null)
                    m_Weights[snapshots[i]] = weights[i];
            }
        }

        // Stand-in only: the weight the last transition gave this snapshot.
        public float GetSnapshotWeight(AudioMixerSnapshot snapshot) =>
            snapshot != null && m_Weights.TryGetValue(snapshot, out float w) ? w : 0f;
    }

    public class AudioMixerSnapshot : Object
    {
        [SerializeField] private AudioMixer m_AudioMixer;

        protected AudioMixerSnapshot()
        {
        }
    }
}
