/*
 * Normalizes a movement behaviour's velocity by its Speed, giving 1 at full speed; the 2D variant
 * ignores the vertical y component.
 */
using UnityEngine;

namespace Horror.Behaviours
{
    public static class MovementBehaviourExtensions
    {
        /// <summary>
        /// A shared static scratch vector, overwritten on every call.
        /// </summary>
        private static Vector2 m_DeltaVelocity2D;

        public static float GetDeltaVelocity(this IMovementBehaviour behaviour)
        {
            // Velocity magnitude 2 with Speed 4 gives 0.5; a Speed of zero gives infinity, or NaN
            // when the velocity is also zero.
            return behaviour.Velocity.magnitude / behaviour.Speed;
        }

        public static float GetDeltaVelocity2D(this IMovementBehaviour behaviour)
        {
            m_DeltaVelocity2D.x = behaviour.Velocity.x;
            m_DeltaVelocity2D.y = behaviour.Velocity.z;

            return m_DeltaVelocity2D.magnitude / behaviour.Speed;
        }
    }
}
