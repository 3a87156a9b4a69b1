// Stand-in for UnityEngine.Playables (PlayableDirector, PlayableAsset) and UnityEngine.Timeline (TimelineAsset, TrackAsset) (Unity engine, not available here): a director plays for its asset's duration, then stops.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    public enum DirectorWrapMode
    {
        Hold = 0,
        Loop = 1,
        None = 2
    }

    public enum DirectorUpdateMode
    {
        GameTime = 1,
        Manual = 3
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration => double.PositiveInfinity;
    }

    public class PlayableDirector : Behaviour
    {
        [SerializeField] private PlayableAsset m_PlayableAsset;
        [SerializeField] private bool m_PlayOnAwake = true;
        // None by default here (Unity's inspector defaults to Hold), so a plain director ends and raises `stopped`.
        [SerializeField] private DirectorWrapMode m_WrapMode = DirectorWrapMode.None;
        [SerializeField] private DirectorUpdateMode m_UpdateMode = DirectorUpdateMode.GameTime;
        [SerializeField] private double m_InitialTime;
        [NonSerialized] private PlayState m_State = PlayState.Paused;
        [NonSerialized] private bool m_GraphValid;
        [NonSerialized] private double m_Time;
        [NonSerialized] private readonly Dictionary<Object, Object> m_Bindings = new Dictionary<Object, Object>();

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset
        {
            get => m_PlayableAsset;
            set => m_PlayableAsset = value;
        }

        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
        }

        public double duration => m_PlayableAsset != null ? m_PlayableAsset.duration : 0d;

        public PlayState state => m_State;

        public void SetGenericBinding(Object key, Object value)
        {
            if (key is object)
                m_Bindings[key] = value;
        }

        public void Play()
        {
            if (m_PlayableAsset == null || m_State == PlayState.Playing)
                return;
            if (!m_GraphValid)
            {
                m_GraphValid = true;
                m_Time = m_InitialTime;
            }
            m_State = PlayState.Playing;
            played?.Invoke(this);
        }

        public void Stop()
        {
            if (!m_GraphValid)
                return;
            m_GraphValid = false;
            m_State = PlayState.Paused;
            m_Time = m_InitialTime;
            stopped?.Invoke(this);
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake)
                Play();
        }

        private void OnDisable() => Stop();

        private void Update()
        {
            if (m_State != PlayState.Playing || m_UpdateMode == DirectorUpdateMode.Manual)
                return;
            m_Time += m_UpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
            double length = duration;
            if (m_Time < length)
                return;
            if (m_WrapMode == DirectorWrapMode.Hold)
                m_Time = length;
            else if (m_WrapMode == DirectorWrapMode.Loop && length > 0d)
                m_Time %= length;
            else
                Stop();
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public abstract class TrackAsset : PlayableAsset
    {

        /// <summary>
        /// Always 0 here, whereas Unity's TrackAsset works its duration out from the clips on the
        /// track.
        /// </summary>
        public override double duration => 0d;
    }

    // No clips here: a timeline lasts its fixed duration.
    public class TimelineAsset : PlayableAsset
    {
        [SerializeField] private double m_FixedDuration;
        [SerializeField] private List<TrackAsset> m_Tracks = new List<TrackAsset>();

        public double fixedDuration
        {
            get => m_FixedDuration;
            set => m_FixedDuration = Math.Max(0d, value);
        }

        public override double duration => m_FixedDuration;

        public IEnumerable<TrackAsset> GetOutputTracks() => m_Tracks.ToArray();
    }
}
