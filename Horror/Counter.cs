using UnityEngine;

namespace Horror
{
    public class Counter
    {
        public float Value { get; private set; }

        private float m_Target = 0;
        public float Target
        {
            get => m_Target;
            // Stored as a magnitude, so a target of -5 becomes 5.
            set => m_Target = Mathf.Abs(value);
        }

        public bool IsEnded => Value >= Target;

        /// <summary>
        /// Value 3 with Target 4 gives 0.75; overshooting clamps to 1. Target 0 gives 1, as the
        /// counter is already ended.
        /// </summary>
        public float Progress => Target == 0 ? 1f : Mathf.Clamp01(Value / Target);

        public Counter() : this(0) { }

        public Counter(float target)
        {
            Target = target;
        }

        public void Reset()
        {
            Value = 0;
        }

        public void Increment(float step)
        {
            Value += step;
        }
    }
}
