/*
 * Plays timeline motions picked by id from a serialized list, one at a time. PlayMotion stops the
 * current motion, makes the new one active, subscribes to its director's stopped event and raises
 * the started event before playing. StopMotion unsubscribes, stops the director, clears the active
 * motion and raises the played event. A director that stops by itself goes through the same
 * StopMotion, so a motion ends the same way whether it is stopped or runs out.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace Horror.Motions
{
    [System.Serializable]
    public abstract partial class MotionSystem<TInfo, T> : MonoBehaviour where TInfo : MotionInfo<T>
    {
        [SerializeField]
        private TInfo[] m_Motions;
        [SerializeField]
        private MotionEvent<T> m_OnMotionPlayed = new MotionEvent<T>();
        [SerializeField]
        private MotionEvent<T> m_OnMotionStarted = new MotionEvent<T>();

        public TInfo[] Motions {
            get {
                return m_Motions;
            }
        }

        public MotionEvent<T> OnMotionPlayed
        {
            get
            {
                return m_OnMotionPlayed;
            }
        }

        public MotionEvent<T> OnMotionStarted
        {
            get
            {
                return m_OnMotionStarted;
            }
        }

        public TInfo ActiveMotion { get; private set; }

        public bool IsPlaying
        {
            get
            {
                return ActiveDirector != null ? ActiveDirector.state == PlayState.Playing : false;
            }
        }

        public void PlayMotion(T motionId)
        {
            // The first motion whose id equals the request wins, so later duplicates are never
            // played. An unknown id throws before the current motion is touched.
            TInfo motionInfo = Motions.FirstOrDefault(m => m.id.Equals(motionId));

            if (motionInfo == null)
            {
                throw new System.Exception(string.Format("Motion with id '{0}' not found", motionId));
            }

            // Stopping first raises the played event for the previous motion, so listeners see it
            // end before the new one starts.
            StopMotion();
            ActiveMotion = motionInfo;
            AddDirectorEventListeners(ActiveDirector);
            OnMotionStarted.Invoke(new MotionEventData<T>(ActiveMotion));
            ActiveDirector.Play();
        }

        public void StopMotion()
        {
            if (ActiveMotion == null)
            {
                return;
            }

            TInfo playedMotion = ActiveMotion;
            // Unsubscribing before Stop keeps the director's stopped event from calling StopMotion
            // again while this call is still running.
            RemoveDirectorEventListeners(ActiveMotion.director);
            ActiveMotion.director.Stop();
            ActiveMotion = null;
            // Raised after ActiveMotion is cleared, so a listener that calls StopMotion hits the
            // early return, and one that calls PlayMotion starts with no active motion.
            OnMotionPlayed.Invoke(new MotionEventData<T>(playedMotion));
        }

        private void AddDirectorEventListeners(PlayableDirector director)
        {
            if (director == null)
            {
                return;
            }

            director.stopped += OnMotionPlayedEventHandler;
        }

        private void RemoveDirectorEventListeners(PlayableDirector director)
        {
            if (director == null)
            {
                return;
            }

            director.stopped -= OnMotionPlayedEventHandler;
        }

        private void OnMotionPlayedEventHandler(PlayableDirector director)
        {
            StopMotion();
        }
    }
}
