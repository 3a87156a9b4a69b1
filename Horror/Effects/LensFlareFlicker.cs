/*
 * Animates a LensFlare's brightness and color around a captured original state. On each frame of
 * flicker it computes a target from the template curves, eases a transition state toward that
 * target and writes the transition state to the flare. After intensity returns to zero it keeps
 * running until the transition state equals the original again. If something else changes the
 * flare, the next update recaptures the original and the target from the flare's current values.
 */
using UnityEngine;


namespace Horror.Effects
{
    [System.Serializable]
    [RequireComponent(typeof(LensFlare))]
    public class LensFlareFlicker : FlickerBehaviour
    {

        private LensFlare m_LensFlare;

        [SerializeField] public LensFlareFlickerTemplate template;

        /// <summary>
        /// Original is the baseline captured from the flare, Modified is the per-frame target, and
        /// Transition is the value actually written to the flare.
        /// </summary>
        private LensFlareMemento m_OriginalState;
        private LensFlareMemento m_ModifiedState;
        private LensFlareMemento m_TransitionState;

        /// <summary>
        /// Time accumulator in seconds that wraps to zero once it reaches template.speed.
        /// </summary>
        private float m_Counter;

        private bool m_Restored;


        public LensFlare LenseFlare 
        {
            get 
            {
                if (m_LensFlare == null)
                {
                    m_LensFlare = GetComponent<LensFlare>();
                }
                return m_LensFlare;
            }
        }


        /// <summary>
        /// All three states start equal to the flare's current values, so Update stays idle until
        /// intensity becomes nonzero.
        /// </summary>
        void Start()
        {
            MakeSnapshot(ref m_OriginalState);
            MakeSnapshot(ref m_ModifiedState);
            MakeSnapshot(ref m_TransitionState);
        }


        void Update()
        {
            // Keeps updating after intensity reaches zero until the transition state has eased
            // back to values exactly equal to the original.
            if (IsFlicking || m_TransitionState.Equals(m_OriginalState) == false)
            {
                UpdateFlicker();
            }
        }

        void OnDisable()
        {
            if (IsFlicking == false)
            {
                return;
            }

            // Recovery only resets the target to the original; the flare itself is not written
            // here.
            RecoveryState();
        }

        void OnDestroy()
        {
            if (IsFlicking == false)
            {
                return;
            }

            RecoveryState();
        }


        protected void UpdateFlicker()
        {
            // The order matters: outside changes are checked against the last applied state before
            // a new target is computed from the original.
            RestoreMementosIfNeeded();
            RecalculateFlicker();

            
            // Both calls move a fraction of the way from the current value toward the target on
            // each frame; because each clamps t to 0..1, a smoothStep of 1 or more jumps straight
            // to the target.
            m_TransitionState.brightness = Mathf.SmoothStep(m_TransitionState.brightness, m_ModifiedState.brightness, template.smoothStep);
            m_TransitionState.color = Color.Lerp(m_TransitionState.color, m_ModifiedState.color, template.smoothStep);

            ApplySnapshot(m_TransitionState);
        }

        private void RestoreMementosIfNeeded()
        {
            // A mismatch means something else changed the flare since the last apply, so the
            // flare's current values become the new baseline and target; the transition state is
            // kept.
            if (CompareWithSnapshot(m_TransitionState) == false)
            {
                MakeSnapshot(ref m_OriginalState);
                MakeSnapshot(ref m_ModifiedState);
            }
        }

        void RecalculateFlicker()
        {
            // With speed 0.5 at 60 fps, the counter rises by about 0.0167 per frame and is set to
            // 0 on the first frame it is at or above 0.5.
            m_Counter = (m_Counter >= template.speed) ? 0 : m_Counter + Time.deltaTime;
            // coef runs from Seed to about Seed + 1 in each cycle, so the seed shifts where on the
            // curves this flare samples.
            float coef = (m_Counter / template.speed) + Seed;
            // The curve value is a relative change scaled by Intensity: a curve value of 0.5 at
            // intensity 0.4 multiplies brightness by 1.2.
            float lightnessMultiply = 1 + (template.brightnessCurve.Evaluate(coef) * Intensity);

            m_ModifiedState.brightness = m_OriginalState.brightness * lightnessMultiply;
            // The color, alpha included, is scaled the same way using the second curve.
            m_ModifiedState.color = m_OriginalState.color * (1 + template.transparentCurve.Evaluate(coef) * Intensity);
        }

        void RecoveryState()
        {
            m_ModifiedState = m_OriginalState;
        }



        private void ApplySnapshot(LensFlareMemento memento)
        {
            LenseFlare.brightness = memento.brightness;
            LenseFlare.color = memento.color;
        }

        private void MakeSnapshot(ref LensFlareMemento memento)
        {
            memento.color = LenseFlare.color;
            memento.brightness = LenseFlare.brightness;
        }

        private bool CompareWithSnapshot(LensFlareMemento memento)
        {
            return LenseFlare.brightness == memento.brightness && LenseFlare.color == memento.color;
        }



        /// <summary>
        /// A value type, so assignments such as the one in RecoveryState copy both fields.
        /// </summary>
        private struct LensFlareMemento : System.IEquatable<LensFlareMemento>
        {
            public Color color;
            public float brightness;

            public bool Equals(LensFlareMemento other)
            {
                return brightness.Equals(other.brightness) && color.Equals(other.color);
            }
        }
    }
}
