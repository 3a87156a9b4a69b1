/*
 * Applies one reaction's intensity to a list of flicker components and makes its collider a
 * trigger on Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using Horror.Reactions;


namespace Horror.Effects
{
    [System.Serializable]
    public class FlickerReactionGroup : FlickerReactionBase
    {
        [SerializeField] public List<FlickerBehaviour> Flickers;

        protected override void Awake()
        {
            base.Awake();
            // Runs after base.Awake, so the trigger flag is set on the Collider as base Awake
            // leaves it.
            Collider.isTrigger = true;
        }

        protected override void UpdateIntensity(float intensity)
        {
            for (int i = 0; i < Flickers.Count; i++)
            {
                // Null entries, whether unassigned or destroyed, are skipped.
                if (Flickers[i] == null)
                {
                    continue;
                }

                Flickers[i].Intensity = intensity;
            }
        }
    }
}
