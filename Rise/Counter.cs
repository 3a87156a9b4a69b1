using UnityEngine;

namespace Rise
{
    /// <summary>
    /// A timer that increments every time it is called.
    /// </summary>
    public class Counter
    {
        /// <summary>
        /// Increment does not clamp, so Value can pass Time or go below zero with a negative step.
        /// </summary>
        public float Value { get; private set; } = 0;

        private float m_Time = 0;

        /// <summary>
        /// An absolute value representing when this Counter ends. 
        /// Cannot be negative.
        /// </summary>
        public float Time
        {
            get => m_Time;
            // Stored as a magnitude, so setting -5 gives 5.
            set => m_Time = Mathf.Abs(value);
        }

        /// <summary>
        /// With Time 0 a new counter is already ended.
        /// </summary>
        public bool IsEnded => Value >= Time;

        /// <summary>
        /// Example: Value 3, Time 4 gives 0.75; Value 6 is clamped to 1. Time 0 gives 1, as the
        /// counter is already ended.
        /// </summary>
        public float Progress => Time == 0 ? 1f : Mathf.Clamp01(Value / Time);

        public Counter() : this(0.0f) { }
        public Counter(float time)
        {
            Time = time;
        }

        public void Reset() => Value = 0;
        public void Increment(float step) => Value += step;
    }
}
