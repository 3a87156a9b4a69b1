namespace Horror.InputManagement
{
    /// <summary>
    /// A named float value that controls write and gameplay reads. The last write wins and nothing
    /// clamps it.
    /// </summary>
    public class VirtualAxis : InputParameter
    {
        public VirtualAxis(string name)
            : base(name)
        {
        }

        /// <summary>Value of axis</summary>
        public float Value { get; private set; }

        /// <summary>
        /// Update value of axis.
        /// </summary>
        /// <param name="value">Axis value</param>
        public void Update(float value)
        {
            Value = value;
        }

        /// <summary>
        /// Resets value of axis.
        /// </summary>
        public void Reset() => Update(0.0f);
    }
}
