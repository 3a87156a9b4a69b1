/*
 * Base component for flicker effects. It stores the intensity, seed and random-seed flag that
 * IFlicker exposes, and treats any nonzero intensity as active flicker.
 */
using UnityEngine;

namespace Horror.Effects
{
    [System.Serializable]
    public abstract class FlickerBehaviour : MonoBehaviour, IFlicker
    {
        [SerializeField, Range(0f, 1f)] private float m_Intensity;
        [SerializeField] private float m_Seed;
        [SerializeField] private bool m_RandomSeed;
        
        public float Intensity
        {
            get => m_Intensity;
            // The setter clamps to 0..1, so 1.7 becomes 1; the serialized field is limited only by
            // the inspector Range.
            set => m_Intensity = Mathf.Clamp01(value);
        }

        public float Seed
        {
            get => m_Seed;
            set => m_Seed = value;
        }

        public bool RandomSeed
        {
            get => m_RandomSeed;
            set => m_RandomSeed = value;
        }

        public bool IsFlicking
        {
            get => Intensity != 0f;
        }

        protected virtual void Awake()
        {
            // When RandomSeed is set, Awake replaces the inspector seed with a random one through
            // UpdateSeed.
            if (RandomSeed)
            {
                this.UpdateSeed();
            }
        }
    }
}
