/*
 * Motion payload types: each motion pairs an id with a timeline director, and motion events hand
 * listeners a wrapper holding the motion info that started or ended.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace Horror.Motions
{
	[System.Serializable]
	public class MotionEvent<T> : UnityEvent<MotionEventData<T>>
	{	}

    public class MotionEventData<T>
    {
        public MotionEventData (MotionInfo<T> motionInfo)
        {
            MotionInfo = motionInfo;
        }

        public MotionInfo<T> MotionInfo { get; }
    }

    [System.Serializable]
    public class MotionInfo<T>
    {
        [SerializeField]
        public T id;
        [SerializeField]
        public PlayableDirector director;
    }
}
