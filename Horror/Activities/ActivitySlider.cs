using System;
using UnityEngine;

namespace Horror.Activities
{
    /// <summary>
    /// Defines a slider-based behaviour.
    /// </summary>
    /// <remarks>
    /// The slider shows all the activities defined by index. For example: If you have 5 activities
    /// defined and the index is 3, all activities are hidden, but the 3th is shown. There is a way
    /// of traversing all activities of this slider. For that, use the
    /// <see cref="ActivitySlider.ScrollNext" /> or <see cref="ActivitySlider.ScrollBack" />.
    /// The activities will be displayed according to the index.
    /// </remarks>
    [Serializable]
    public class ActivitySlider : MonoBehaviour
    {
        [SerializeField]
        ActivityBase[] m_Activities;
        public ActivityBase[] Activities => m_Activities;

        [SerializeField]
        ActivityBase m_BackControl;

        [SerializeField]
        ActivityBase m_NextControl;

        /// <summary>
        /// Starts at 0 on each load; Start then shows that first activity.
        /// </summary>
        [NonSerialized]
        int m_ScrollIndex;

        public int ScrollIndex
        {
            get => m_ScrollIndex;
            private set => m_ScrollIndex = value;
        }

        protected virtual void Start()
        {
            // Needs at least one activity; an empty array throws on index 0.
            ScrollTo(ScrollIndex);
        }

        /// <summary>
        /// Determines whether this slider can scroll back, by accessing the previous activity.
        /// If there is no previous activity, the index will be zero.
        /// </summary>
        public bool CanScrollBack() => ScrollIndex > 0;

        /// <summary>
        /// Determines whether this slider can scroll next, by accessing the following activity.
        /// If there is no following activity, the index will be the last of the <see cref="Activities" />.
        /// </summary>
        public bool CanScrollNext() => ScrollIndex < (Activities.Length - 1);

        /// <summary>
        /// Activates the following activity. If the index is on the last possible activity, it will not go further.
        /// </summary>
        public void ScrollNext()
        {
            var lastIndex = Activities.Length - 1;

            // if the current index is greater or equals the last possible activity, change the index
            // to the last possible activity
            if (ScrollIndex >= lastIndex)
            {
                // At either end the controls are not refreshed; ScrollTo is called only when the
                // index moves.
                ScrollIndex = lastIndex;
                return;
            }

            // change the index for the next activity
            ScrollTo(++ScrollIndex);
        }

        /// <summary>
        /// Activates the previous activity. If the index is on the first possible activity, it will not go further.
        /// </summary>
        public void ScrollBack()
        {
            // if the index is less or equals zero (first possible activity), the index will be zero.
            if (ScrollIndex <= 0)
            {
                ScrollIndex = 0;
                return;
            }

            // change the index for the previous activity
            ScrollTo(--ScrollIndex);
        }

        /// <summary>
        /// The pre-incremented or pre-decremented index is stored before showing, so ScrollIndex
        /// always matches the visible activity.
        /// </summary>
        void ScrollTo(int index)
        {
            SetActiveByIndex(index);
            UpdateControls();
        }

        /// <summary>
        /// Either control may be left unassigned; each shows only while its direction can move,
        /// e.g. with 3 activities at index 2 the next control hides.
        /// </summary>
        void UpdateControls()
        {
            if (m_BackControl != null)
                m_BackControl.SetVisibility(CanScrollBack());

            if(m_NextControl != null)
                m_NextControl.SetVisibility(CanScrollNext());
        }

        /// <summary>
        /// The selected object is switched active even if its Show does not do so; the others are
        /// only hidden, never deactivated here.
        /// </summary>
        void SetActiveByIndex(int index)
        {
            // show the selected activity
            Activities[index].gameObject.SetActive(true);

            // hide all other activities
            for (int i = 0; i < Activities.Length; i++)
            {
                // Hide and Show run on every activity each scroll, including ones already in that
                // state.
                var show = i == index;
                Activities[i].SetVisibility(show);
            }
        }
    }
}
