/*
 * Samples the pitch curve with time scaled by acceleration, so an acceleration of 2 reads the
 * curve at 1 when time is 0.5.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [Serializable]
    public class PitchSettings
    {
        [SerializeField]
        public float acceleration;
        [SerializeField]
        public AnimationCurve pitch;

        public float Evaluate(float time)
        {
            return pitch.Evaluate(time * acceleration);
        }
    }
}
