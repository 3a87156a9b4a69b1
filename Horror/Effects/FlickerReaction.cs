/*
 * Reaction that passes its computed intensity to a single IFlicker component on the same
 * GameObject.
 */
using UnityEngine;

namespace Horror.Effects
{
    [System.Serializable]
    [RequireComponent(typeof(IFlicker))]
    public class FlickerReaction : FlickerReactionBase
    {
        public IFlicker Flicker { get; private set; }

        protected override void Awake()
        {
            // GetComponent returns null when there is no IFlicker, and UpdateIntensity uses this
            // reference without a check.
            Flicker = GetComponent<IFlicker>();
            base.Awake();
        }

        protected override void UpdateIntensity(float intensity)
        {
            Flicker.Intensity = intensity;
        }
    }
}
