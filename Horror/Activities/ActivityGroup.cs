using System;
using UnityEngine;

namespace Horror.Activities
{
    /// <summary>
    /// Represents an activity group. When the group is shown, all the child activities are shown,
    /// and when the group is hidden, all the child activities also hidden.
    /// </summary>
    /// <seealso cref="Horror.Activities.ActivityBase" />
    [Serializable]
    public class ActivityGroup : ActivityBase
    {
        /// <summary>
        /// Defaults to empty, so Show and Hide on an unconfigured group do nothing.
        /// </summary>
        [SerializeField]
        ActivityBase[] m_Activities = Array.Empty<ActivityBase>();
        public ActivityBase[] Activities => m_Activities;

        public override void Hide() => SetActivitiesState(false);

        public override void Show() => SetActivitiesState(true);

        /// <summary>
        /// Every member gets the same call in array order; nested groups pass it further down.
        /// </summary>
        void SetActivitiesState(bool visibility)
        {
            foreach (var activity in Activities)
            {
                activity.SetVisibility(visibility);
            }
        }
    }
}
