using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Activities
{
    /// <summary>
    /// Defines a timeline-based player for activities.
    /// </summary>
    /// <remarks>
    /// This player receive a list of activities, its delay between switching, and where to loop. It
    /// shows a single activity at a time, after its delay, it shows the next activity until all the
    /// delay of all the activities has ended.
    /// </remarks>
    [Serializable]
    public class ActivityPlayer : MonoBehaviour
    {
        /// <summary>
        /// Needs at least one clip; Routine throws when play starts on an empty array.
        /// </summary>
        [SerializeField]
        ClipInfo[] m_Clips;

        [SerializeField]
        bool m_PlayOnStart;

        /// <summary>
        /// Pause after a clip is hidden and before the next shows, so each clip takes its own delay
        /// plus this.
        /// </summary>
        [SerializeField]
        public float medianDelay;

        [SerializeField]
        UnityEvent m_OnPlayed;

        Coroutine m_Coroutine;

        /// <summary>
        /// Stays -1 until the first play; NextClip only reads it while playing.
        /// </summary>
        int m_CurrentClipIndex = -1;


        public UnityEvent OnPlayed => m_OnPlayed;

        /// <summary>
        /// Gets a value indicating whether this instance is playing.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is playing; otherwise, <c>false</c>.
        /// </value>
        public bool IsPlaying => m_Coroutine != null;

        void Start()
        {
            if (m_PlayOnStart)
            {
                Play();
            }
        }

        /// <summary>
        /// Disabling the object stops its coroutines but leaves the handle set; clearing it here
        /// keeps IsPlaying false.
        /// </summary>
        void OnEnable()
        {
            // stop the player if needed
            Stop();
        }

        /// <summary>
        /// Starts playing the player.
        /// </summary>
        public void Play()
        {
            PlayAt(0);
        }

        /// <summary>
        /// Stops the playing player.
        /// </summary>
        public void Stop()
        {
            if (m_Coroutine == null)
                return;

            StopCoroutine(m_Coroutine);

            m_Coroutine = null;
        }

        /// <summary>
        /// Play the next clip.
        /// </summary>
        public void NextClip()
        {
            if (!IsPlaying)
                return;

            // From the last clip this index is past the end, so no clip runs; all are hidden and
            // OnPlayed is raised.
            PlayAt(m_CurrentClipIndex + 1);
        }

        void PlayAt(int index)
        {
            // stopping if needed
            Stop();

            var coroutine = StartCoroutine(Routine(index));
            // A play past the last clip has already ended inside StartCoroutine.
            m_Coroutine = m_CurrentClipIndex < m_Clips.Length ? coroutine : null;
        }

        IEnumerator Routine(int startAt = 0)
        {
            if (m_Clips.Length == 0)
                throw new IndexOutOfRangeException(nameof(m_Clips));

            m_CurrentClipIndex = startAt;

            // Clears anything a previous run or an interrupted clip left visible.
            HideAllClips();

            while (m_CurrentClipIndex < m_Clips.Length)
            {
                // show the clip
                var clip = m_Clips[m_CurrentClipIndex];
                ShowClip(clip);

                // wait for the delay of the showed clip
                yield return new WaitForSeconds(clip.delay);
                HideClip(clip);

                // wait for the delay of the player
                yield return new WaitForSeconds(medianDelay);

                m_CurrentClipIndex++;
            }

            // Raised only when the clip list runs out, not when stopped early.
            OnPlayed.Invoke();

            Stop();
        }

        void ShowClip(ClipInfo clip)
        {
            foreach (var entry in m_Clips)
            {
                // Clips compare by activity alone, so entries sharing an activity are shown
                // together.
                var isSelected = entry.Equals(clip);
                entry.activity.SetVisibility(isSelected);
            }
        }

        void HideAllClips()
        {
            foreach (var entry in m_Clips)
            {
                entry.activity.SetVisibility(false);
            }
        }

        void HideClip(ClipInfo clip)
        {
            clip.activity.Hide();
        }

        [Serializable]
        public struct ClipInfo : IEquatable<ClipInfo>
        {
            [SerializeField]
            public ActivityBase activity;

            [SerializeField]
            public float delay;

            public bool Equals(ClipInfo other)
            {
                return activity == other.activity;
            }
        }
    }
}
