/*
 * Shows or hides a display by writing a boolean animator parameter, and reports visibility by
 * reading that same parameter back. The animator's own transitions decide how each change looks.
 * The Animator is fetched once in Awake.
 */
using System;
using UnityEngine;

namespace Rise.Interactions.Displaying
{
    /// <summary>
    /// A simple display that gets control with animator. 
    /// </summary>
    [Serializable]
    [RequireComponent(typeof(Animator))]
    public class InteractionDisplay : InteractionDisplayBehaviour
    {
        /// <summary>
        /// The animator needs a bool parameter with this name; SetVisibility writes it and IsShown
        /// reads it.
        /// </summary>
        public const string AnimatorDisplayParameterName = "display_shown";

        public Animator Animator { get; private set; }

        #region Overrides

        public override bool IsShown => Animator.GetBool(AnimatorDisplayParameterName);
        
        protected virtual void Awake()
        {
            Animator = GetComponent<Animator>();
        }

        #endregion

        #region Implementation of IInteractionDisplay

        public override void SetVisibility(bool show)
        {
            if (Animator == null)
                return;
            Animator.SetBool(AnimatorDisplayParameterName, show);
        }

        #endregion
    }
}
