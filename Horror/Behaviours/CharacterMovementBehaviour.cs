using System;
using UnityEngine;

namespace Horror.Behaviours
{
    /// <summary>
    /// Builds a velocity each frame from smoothed input, gravity and added forces, then hands it to
    /// the CharacterController; only the fall speed carries over while airborne.
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
    [Serializable]
    public class CharacterMovementBehaviour : MovementBehaviour
    {
        private CharacterController m_CharacterController = null;

        private Vector3 m_Velocity = Vector3.zero;
        private Vector3 m_ExternalVelocity = Vector3.zero;

        private Vector3 m_MotionVelocity = Vector3.zero;
        private Vector3 m_SmoothedMotion = Vector3.zero;
        private float m_TransitionTime = 0.0f;

        [SerializeField, Range(0.001f, 100.0f)]
        public float acceleration = 0.1f;

        [Header("Gravity settings")]
        [SerializeField]
        public float gravityMultiplier = 1.0f;

        [SerializeField]
        public float stickToGroundForce = 5.0f;


        public CharacterController CharacterController => this.ResolveComponent(ref m_CharacterController);

        protected bool IsDirected => Motion.x != 0.0f || Motion.z != 0.0f;

        /// <summary>
        /// Order matters: gravity and input must accumulate before ApplyVelocity publishes them and
        /// clears the accumulator.
        /// </summary>
        private void Update()
        {
            UpdateMovementVelocity();
            UpdateGravity();
            ApplyVelocity();

            MoveCharacter();
        }

        protected override void OnMotionChanged(Vector3 motion)
        {
            base.OnMotionChanged(motion);
        }

        private void UpdateMovementVelocity()
        {
            m_SmoothedMotion = Vector3.SmoothDamp(
                m_SmoothedMotion, 
                Motion, ref m_MotionVelocity, 
                acceleration);

            // Input is scaled by Speed once per frame and not by delta time here; MoveCharacter
            // multiplies by delta time.
            m_Velocity += Speed * m_SmoothedMotion;
        }

        private void MoveCharacter()
        {
            CharacterController.Move(Velocity * Time.smoothDeltaTime);
        }
        private void UpdateGravity()
        {
            if(IsKinematic)
            {
                return;
            }
            if (CharacterController.isGrounded)
            {
                // Subtracted each frame while grounded, pushing the controller down so isGrounded
                // stays true on slopes and steps.
                m_Velocity.y -= stickToGroundForce;
            }
            else
            {
                // The fall speed kept from the last frame builds up by one tick of gravity.
                m_Velocity += Physics.gravity * gravityMultiplier * Time.smoothDeltaTime;
            }
        }

        private void ApplyVelocity()
        {
            // Velocity carries this frame's total; the accumulator is then reset so forces apply
            // for a single frame only, but for the fall speed while airborne.
            Velocity = m_Velocity;
            m_Velocity.x = m_Velocity.z = 0.0f;
            if (IsKinematic || CharacterController.isGrounded)
            {
                m_Velocity.y = 0.0f;
            }
        }

        /// <summary>
        /// A one-frame impulse; it is cleared after the next ApplyVelocity.
        /// </summary>
        public override void AddForce(Vector3 motion)
        {
            m_Velocity += motion;
        }
    }
}
