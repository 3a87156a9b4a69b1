/*
 * Shows or hides an interaction display by setting the attached LensFlare's brightness to 1 or 0,
 * and counts it as shown while brightness is above zero; Awake starts it hidden.
 */
using Rise.Interactions.Displaying;
using UnityEngine;

namespace Horror.Interactions
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(LensFlare))]
    [System.Serializable]
    public class LensFlareInteractionDisplay : InteractionDisplayBehaviour
    {
        public LensFlare LensFlare { get; private set; }

        /// <summary>
        /// Before Awake assigns LensFlare, this reports hidden rather than throwing.
        /// </summary>
        public override bool IsShown => (LensFlare?.brightness ?? 0) > 0;

        protected virtual void Awake()
        {
            LensFlare = GetComponent<LensFlare>();
            SetVisibility(false);
        }

        public override void SetVisibility(bool show)
        {
            LensFlare.brightness = show ? 1 : 0;
        }
    }
}
