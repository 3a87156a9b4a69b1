using System;
using UnityEngine;

namespace Horror.Activities
{
    /// <summary>
    /// Represents an activity.
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    /// <seealso cref="Horror.Activities.IActivity" />
    [Serializable]
    [DisallowMultipleComponent]
    public abstract class ActivityBase : MonoBehaviour, IActivity
    {
        /// <summary>
        /// Implementations get Show or Hide even when already in that state, because groups,
        /// players and sliders set every member.
        /// </summary>
        public abstract void Hide();
        public abstract void Show();
    }
}
