using UnityEngine;

namespace Rise
{
    /// <summary>
    /// Encapsulates a line in 3d-space through two Vector3 points.
    /// </summary>
    [System.Serializable]
    public struct Line3D
    {
        /// <summary>
        /// Fields are public and mutable; the struct is copied on assignment.
        /// </summary>
        [SerializeField] public Vector3 start;
        [SerializeField] public Vector3 end;

        public Line3D(Vector3 start, Vector3 end)
        {
            this.start = start;
            this.end = end;
        }
    }
}
