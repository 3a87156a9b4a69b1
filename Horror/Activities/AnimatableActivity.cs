using System;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Activities
{
    /// <summary>
    /// Defines an animator-based activity.
    /// </summary>
    /// <remarks>
    /// This activity will accept instructions of showing and hiding on an animator component.
    /// </remarks>
    /// <seealso cref="Horror.Activities.ActivityBase" />
    [Serializable]
    [RequireComponent(typeof(Animator))]
    public class AnimatableActivity : ActivityBase
    {
        /// <summary>
        /// Fetched on first use; RequireComponent ensures an Animator sits on this object.
        /// </summary>
        Animator m_Animator;

        public Animator Animator
        {
            get
            {
                if (m_Animator == null)
                {
                    m_Animator = GetComponent<Animator>();
                }

                return m_Animator;
            }
        }

        [SerializeField]
        UnityEvent m_OnShowEvent;

        [SerializeField]
        UnityEvent m_OnHideEvent;

        public UnityEvent OnShowEvent => m_OnShowEvent;
        public UnityEvent OnHideEvent => m_OnHideEvent;

        public override void Hide()
        {
            // enable components before
            EnableComponents();

            // The controller needs a bool parameter named "visible"; its transitions do the actual
            // showing and hiding.
            Animator.SetBool("visible", false);

            OnHideEvent.Invoke();
        }

        public override void Show()
        {
            // enable components before
            EnableComponents();

            Animator.SetBool("visible", true);

            OnShowEvent.Invoke();
        }

        /// <summary>
        /// Hide reactivates the object too, so the animator can run its hide transition; the object
        /// stays active afterwards.
        /// </summary>
        void EnableComponents()
        {
            // if the animator component is already enabled, no need to enable it again
            if (Animator.isActiveAndEnabled)
            {
                return;
            }

            // if is disabled, enable it
            Animator.gameObject.SetActive(true);
            // isActiveAndEnabled is false if either the object or the component is off, so both
            // are switched on.
            Animator.enabled = true;
        }
    }
}
