using UnityEngine;

namespace Rise
{
    /// <summary>
    /// Class for doing math operations that aren't covered by Mathf.
    /// </summary>
    public static class RMath
    {
        /// <summary>
        /// Returns the closest on a point on the line.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="line">A line.</param>
        /// <returns>The closest point on the line.</returns>
        /// <seealso cref="GetClosestPointBetween(Vector3, Vector3, Vector3)"/>
        public static Vector3 GetClosestPointBetween(Vector3 point, Line3D line)
        {
            return GetClosestPointBetween(point, line.start, line.end);
        }

        /// <summary>
        /// Returns the closest point to point on the line between start and end.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="start">The start point of the line.</param>
        /// <param name="end">The end point of the line.</param>
        /// <returns>The closest point on the line defined by start and end.</returns>
        public static Vector3 GetClosestPointBetween(Vector3 point, Vector3 start, Vector3 end)
        {
            // Clamps the unclamped projection to the box spanned by start and end.
            return ClampPointBetween(GetClosestPointBetweenUnclamped(point, start, end), start, end);
        }

        /// <summary>
        /// Returns the closest point to point on the line.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="line">A line.</param>
        /// <returns>The closest point on the line.</returns>
        /// <seealso cref="GetClosestPointBetweenUnclamped(Vector3, Vector3, Vector3)"/>
        public static Vector3 GetClosestPointBetweenUnclamped(Vector3 point, Line3D line)
        {
            return GetClosestPointBetweenUnclamped(point, line.start, line.end);
        }

        /// <summary>
        /// Returns the closest point to point on the line between start and end.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="start">The start point of the line.</param>
        /// <param name="end">The end point of the line.</param>
        /// <returns>The closest point on the line defined by start and end.</returns>
        public static Vector3 GetClosestPointBetweenUnclamped(Vector3 point, Vector3 start, Vector3 end)
        {
            var pa = point - start;
            var ba = end - start;
            // Zero only when start and end are the same point, which makes pos infinite or NaN.
            var d = (ba.x * ba.x + ba.y * ba.y + ba.z * ba.z);
            var t = pa.x * ba.x + pa.y * ba.y + pa.z * ba.z;
            // Example: start (0,0), end (4,0), point (1,3) gives pos 0.25, result (1,0).
            var pos = t / d;
            return start + ba * pos;
        }

        /// <summary>
        /// Clamps point between 2 points.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="line">A line.</param>
        /// <returns>point clamped between the start & end points of line.</returns>
        /// <seealso cref="ClampPointBetween(Vector3, Vector3, Vector3)"/>
        public static Vector3 ClampPointBetween(Vector3 point, Line3D line)
        {
            return ClampPointBetween(point, line.start, line.end);
        }

        /// <summary>
        /// Clamps the point between start and end.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="start">The start point.</param>
        /// <param name="end">The end point.</param>
        /// <returns>point clamped between start & end.</returns>
        public static Vector3 ClampPointBetween(Vector3 point, Vector3 start, Vector3 end)
        {
            var lineMin = Vector3.Min(start, end);
            var lineMax = Vector3.Max(start, end);

            // Returns a point on the segment only when the point already lies on the line through
            // start and end.
            return Vector3.Min(Vector3.Max(lineMin, point), lineMax);
        }

        /// <summary>
        /// Clamps an angle.
        /// </summary>
        /// <param name="angle">The angle to clamp.</param>
        /// <param name="min">The minimum angle.</param>
        /// <param name="max">The maximum angle.</param>
        public static float ClampAngle(float angle, float min, float max)
        {
            // Maps negative input into 0..360 so both branches compare against one range.
            if (angle < 0) angle = (360f + angle);
            // Angles above 180 are treated as negative and held at or above 360 + min.
            if (angle > 180f) return Mathf.Max(angle, (360f + min));
            return Mathf.Min(angle, max);
        }

        /// <summary>
        /// Returns angle between a source and target positions.
        /// </summary>
        /// <param name="from">The source.</param>
        /// <param name="to">The target.</param>
        /// <param name="planeNormal">The normal of the plane to project onto.</param>
        /// <seealso cref="Project"/>
        public static float AngleInPlane(Transform from, Vector3 to, Vector3 planeNormal)
        {
            var direction = to - from.position;
            var directionPro = Project(direction, planeNormal);
            var forwardPro = Project(from.forward, planeNormal);
            // Vector3.Angle is unsigned, so the result is always 0..180 degrees.
            return Vector3.Angle(directionPro, forwardPro);
        }

        /// <summary>
        /// Projects a vector onto another vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <param name="onto">The vector to project onto</param>
        /// <returns>A projected vector.</returns>
        public static Vector3 Project(Vector3 v, Vector3 onto)
        {
            // A zero onto divides by zero.
            return v - Vector3.Dot(v, onto) / Vector3.Dot(onto, onto) * onto;
        }
    }
}
