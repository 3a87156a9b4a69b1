/*
 * Turns 2D look input into yaw on an actor transform and pitch on a camera transform, with
 * optional angle limits, smoothing and cursor locking. Setup must run first to store both
 * transforms and their starting local rotations. LookRotation accumulates input into target
 * rotations and flags them, then FixedUpdateView copies or slerps those targets onto the
 * transforms, so nothing moves until both have run. UpdateCursorLock works on its own from input
 * each frame.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [Serializable]
    public class MouseLook
    {
        [SerializeField]
        public AxisLimit horizontalLimit;
        [SerializeField]
        public AxisLimit verticalLimit;
        [SerializeField]
        public float XSensitivity = 2f;
        [SerializeField]
        public float YSensitivity = 2f;
        [SerializeField]
        public float horizontalForwardAngle;
        [SerializeField]
        public float smoothTime = 5f;
        [SerializeField]
        public bool smooth;
        [SerializeField]
        public bool lockCursor = true;
        [NonSerialized]
        private AxisLimit m_OverrideVerticalLimit;
        [NonSerialized]
        private bool m_cursorIsLocked = true;
        [NonSerialized]
        private Transform m_Actor;
        [NonSerialized]
        private Quaternion m_ActorTempRotation;
        [NonSerialized]
        private Transform m_Camera;
        [NonSerialized]
        private Quaternion m_CameraTempRotation;
        [NonSerialized]
        private bool m_UpdateRotation;

        public AxisLimit OverrideVerticalLimit
        {
            get { return m_OverrideVerticalLimit; }
            set
            {
                m_OverrideVerticalLimit = value;
                // A zero-input look pass re-clamps the current camera target against the new limit
                // straight away.
                LookRotation(Vector2.zero);
            }
        }
        protected bool CanUpdateRotation => m_UpdateRotation && m_Actor != null && m_Camera != null;

        /// <summary>
        /// Scales q so w is 1, reads the X angle as twice the atan of x, clamps it in degrees and
        /// writes back tan of half the angle: a 60° pitch gives x = tan 30° ≈ 0.577, and clamped to
        /// 45° it becomes tan 22.5° ≈ 0.414. The result keeps w at 1, so it is not unit length.
        /// </summary>
        public static Quaternion ClampRotationAroundXAxis(Quaternion q, float min, float max)
        {
            q.x /= q.w;
            q.y /= q.w;
            q.z /= q.w;
            q.w = 1.0f;
            float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.x);
            angleX = Mathf.Clamp(angleX, min, max);
            q.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleX);
            return q;
        }
        /// <summary>
        /// The same steps as the X version, applied to y for yaw.
        /// </summary>
        public static Quaternion ClampRotationAroundYAxis(Quaternion q, float min, float max)
        {
            q.x /= q.w;
            q.y /= q.w;
            q.z /= q.w;
            q.w = 1.0f;
            float angleY = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.y);
            angleY = Mathf.Clamp(angleY, min, max);
            q.y = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleY);
            return q;
        }
        /// <summary>
        /// The sign of angle is ignored, so 30 and -30 both clamp to the range -30..30.
        /// </summary>
        public static Quaternion ClampRotationAroundXAxis(Quaternion q, float angle)
        {
            angle = Mathf.Abs(angle);
            return ClampRotationAroundXAxis(q, -angle, angle);
        }
        public void FixedUpdateView()
        {
            if (CanUpdateRotation) UpdateRotation();
        }

        public void Setup(Transform actor, Transform camera)
        {
            m_Actor = actor;
            m_ActorTempRotation = m_Actor.localRotation;
            m_Camera = camera;
            m_CameraTempRotation = m_Camera.localRotation;
        }
        public void LookRotation(Vector2 direction)
        {
            // Yaw goes to the actor and pitch to the camera; y input is negated so positive input
            // tilts the camera up.
            m_ActorTempRotation *= Quaternion.Euler(0f, direction.x * XSensitivity, 0f);
            m_CameraTempRotation *= Quaternion.Euler(-direction.y * YSensitivity, 0f, 0f);

            if (verticalLimit.useClamping)
            {
                m_CameraTempRotation = ClampRotationAroundXAxis(
                    m_CameraTempRotation,
                    OverrideVerticalLimit?.limit.min ?? verticalLimit.limit.min,
                    OverrideVerticalLimit?.limit.max ?? verticalLimit.limit.max);
            }
            if (horizontalLimit.useClamping)
            {
                // The horizontal range is shifted by horizontalForwardAngle, so a limit of -45..45
                // with a forward angle of 90 allows 45..135.
                m_ActorTempRotation = ClampRotationAroundYAxis(
                    m_ActorTempRotation,
                    horizontalLimit.limit.min + horizontalForwardAngle,
                    horizontalLimit.limit.max + horizontalForwardAngle);
            }
            // The flag is never cleared, so after the first input every fixed update reapplies the
            // targets or keeps slerping toward them.
            m_UpdateRotation = true;
        }
        private void UpdateRotation()
        {
            if (smooth)
            {
                // Each call slerps by smoothTime times the fixed step, so with smoothTime 5 and a
                // 0.02 step every update covers a tenth of the remaining angle.
                m_Actor.localRotation = Quaternion.Slerp(m_Actor.localRotation, m_ActorTempRotation, smoothTime * Time.fixedDeltaTime);
                m_Camera.localRotation = Quaternion.Slerp(m_Camera.localRotation, m_CameraTempRotation, smoothTime * Time.fixedDeltaTime);
            }
            else
            {
                m_Actor.localRotation = m_ActorTempRotation;
                m_Camera.localRotation = m_CameraTempRotation;
            }
        }
        /// <summary>
        /// Escape releases the cursor and a left click locks it again. Nothing happens at all when
        /// lockCursor is false. Called every frame, as the key and button releases last one frame.
        /// </summary>
        public void UpdateCursorLock()
        {
            if (!lockCursor) return;

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                m_cursorIsLocked = false;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                m_cursorIsLocked = true;
            }

            if (m_cursorIsLocked)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else if (!m_cursorIsLocked)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }

        [Serializable]
        public class AxisLimit
        {
            [SerializeField]
            public Limit limit;
            [SerializeField]
            public bool useClamping = true;
        }
    }
}
