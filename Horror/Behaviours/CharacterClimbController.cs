/*
 * Moves a MovementBehaviour's transform along a ClimbableObject target. After attaching, Update
 * eases the body toward the closest point on the path until it is within snapThreshold, then
 * places it exactly. Climb input adds a step from the target scaled by climbSpeed and frame time.
 * Reaching the path's start or end detaches, and leaving at the end adds a push along
 * ForwardDirection. The closest point is computed at most once per frame and shared by moving,
 * snapping and the gizmo.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [RequireComponent(typeof(MovementBehaviour)), Serializable]
    public class CharacterClimbController : BaseClimbController
    {
        [SerializeField]
        public float snapSpeed;
        [SerializeField]
        public float deattachThreshold = 0.1f;
        [SerializeField]
        public float snapThreshold = 0.01f;


        private MovementBehaviour m_Movement = null;

        private Vector3 m_ClosestPoint = Vector3.zero;
        
        private bool m_IsSnapped = false;

        /// <summary>
        /// Starts at -1 so the first query always computes.
        /// </summary>
        private int m_LastUpdateFrame = -1;

        public MovementBehaviour Movement => this.ResolveComponent(ref m_Movement);

        private void Update()
        {
            UpdateSnap();
        }

        public override void MoveForward()
        {
            InternalMove(1);
        }

        public override void MoveBackward()
        {
            InternalMove(-1);
        }

        public override void Move(float direction)
        {
            // Clamping keeps analogue input in [-1, 1]; an input of 2.5 moves like 1.
            InternalMove(Mathf.Clamp(direction, -1, 1));
        }

        private void InternalMove(float direction)
        {
            if (HasTarget == false || direction == 0)
            {
                return;
            }
            
            // The detach test below needs this frame's closest point.
            UpdateClosestPoint();

            if (TryDeattachByDirection(direction))
            {
                return;
            }

            // The result is added as an offset; with direction 1, climbSpeed 2 and a 0.016 s
            // frame, the target gets 0.032.
            Movement.transform.position += Target.GetNextPosition(direction * climbSpeed * Time.smoothDeltaTime);
        }

        protected override void OnAttachTarget()
        {
            base.OnAttachTarget();
            // A new target restarts the snap toward its path.
            m_IsSnapped = false;
        }

        private void OnDrawGizmos()
        {
            if (HasTarget == false)
            {
                return;
            }
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(m_ClosestPoint, 0.1f);
        }

        private void UpdateSnap()
        {
            if (HasTarget && m_IsSnapped == false)
            {
                SnapToPath();

                // Snaps exactly once within snapThreshold; Lerp alone would only get closer and
                // closer.
                if (GetDestinationStatus(Movement.transform.position, snapThreshold))
                {
                    Movement.transform.position = m_ClosestPoint;
                    m_IsSnapped = true;
                }
            }
        }

        private void SnapToPath()
        {
            UpdateClosestPoint();
            // Vector3.Lerp clamps its factor, so once snapSpeed times frame time reaches 1 the
            // body jumps straight onto the point.
            Movement.transform.position = Vector3.Lerp(
                Movement.transform.position, 
                m_ClosestPoint, 
                snapSpeed * Time.smoothDeltaTime);
        }

        private float GetDistanceToPoint(Vector3 point)
        {
            return (point - m_ClosestPoint).magnitude;
        }

        private bool GetDestinationStatus(Vector3 point, float distance)
        {
            return GetDistanceToPoint(point) <= distance;
        }

        /// <summary>
        /// Forward input checks the path end and backward input checks the start. The push reads
        /// Target, so it comes before the target is cleared, and clearing runs the detach hook.
        /// </summary>
        private bool TryDeattachByDirection(float direction)
        {
            if (direction > 0)
            {
                if (Target.IsOnPathEnd(m_ClosestPoint, deattachThreshold))
                {
                    Movement.AddForce(Target.ForwardDirection * Target.endForce);
                    Target = null;
                    return true;
                }
            }
            else if (direction < 0)
            {
                if (Target.IsOnPathStart(m_ClosestPoint, deattachThreshold))
                {
                    Target = null;
                    return true;
                }
            }
            return false;
        }

        private void UpdateClosestPoint()
        {
            // Later calls in the same frame reuse the cached point even if the body has moved
            // since.
            if(Target == null || m_LastUpdateFrame == Time.frameCount)
            {
                return;
            }
            m_LastUpdateFrame = Time.frameCount;
            m_ClosestPoint = Target.GetClosestPoint(Movement.transform.position);
        }
    }
}
