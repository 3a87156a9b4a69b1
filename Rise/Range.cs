using UnityEngine;

namespace Rise
{
    /// <summary>
    /// Encapsulates a 1d range between two values.
    /// </summary>
    [System.Serializable]
    public struct Range
    {
        [SerializeField] public float min, max;
        /// <summary>
        /// Unity's float Range includes both min and max.
        /// </summary>
        public float Random => UnityEngine.Random.Range(min, max);

        /// <summary>
        /// Lerp clamps value to 0..1, so the result stays between min and max.
        /// </summary>
        public float Evaluate(float value) => Mathf.Lerp(min, max, value);
    }
}
