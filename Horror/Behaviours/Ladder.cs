/*
 * Describes a straight climbable path between two scene transforms and answers the ClimbableObject
 * queries: direction along the path, closest point, per-step movement and whether a position is at
 * either end. Every query reads startPoint and endPoint live, so moving those transforms reshapes
 * the ladder. Editor gizmos draw the path, both end points and a short outward line at the top.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [Serializable]
    public class Ladder : ClimbableObject
    {
        [SerializeField]
        public Transform startPoint;
        [SerializeField]
        public Transform endPoint;

        /// <summary>
        /// Unit vector from startPoint to endPoint; with start (0,0,0) and end (0,3,4) it is
        /// (0,0.6,0.8).
        /// </summary>
        public Vector3 UpDirection
        {
            get
            {
                return (endPoint.position - startPoint.position).normalized;
            }
        }

        /// <summary>
        /// The up direction with its vertical part dropped and renormalised, so the example above
        /// gives (0,0,1); a perfectly vertical ladder yields a zero vector here.
        /// </summary>
        public override Vector3 ForwardDirection
        {
            get
            {
                return new Vector3(UpDirection.x, 0f, UpDirection.z).normalized;
            }
        }

        public override Vector3 GetClosestPoint(Vector3 position)
        {
            return EMath.GetClosestPointBetween(position, startPoint.position, endPoint.position);
        }

        /// <summary>
        /// Input is clamped to -1..1 before scaling the unit up direction, so an input of 3 moves
        /// like 1 and the result never exceeds unit length.
        /// </summary>
        public override Vector3 GetNextPosition(float direction)
        {
            direction = Mathf.Clamp(direction, -1f, 1f);

            return UpDirection * direction;
        }

        /// <summary>
        /// Plain distance test against the end transform, with the threshold inclusive;
        /// IsOnPathStart does the same for the start.
        /// </summary>
        public override bool IsOnPathEnd(Vector3 position, float threshold)
        {
            return (endPoint.position - position).magnitude <= threshold;
        }

        public override bool IsOnPathStart(Vector3 position, float threshold)
        {
            return (startPoint.position - position).magnitude <= threshold;
        }

        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            DrawEndForceLine();
            Gizmos.color = Color.green;
            DrawConnectionLine();
            DrawPoints();
        }

        private void DrawEndForceLine()
        {
            if (startPoint == null || endPoint == null) return;

            Vector3 forceEnd = endPoint.position + ForwardDirection * 0.5f;

            Gizmos.DrawLine(endPoint.position, forceEnd);
        }

        private void DrawConnectionLine()
        {
            if (startPoint == null || endPoint == null) return;

            Gizmos.DrawLine(startPoint.position, endPoint.position);
        }
        private void DrawPoints()
        {
            DrawPoint(startPoint);
            DrawPoint(endPoint);
        }
        private void DrawPoint(Transform point)
        {
            if (point == null) return;
            DrawPoint(point.position);
        }
        private void DrawPoint(Vector3 point)
        {
            Gizmos.DrawSphere(point, 0.1f);
        }
    }
}
