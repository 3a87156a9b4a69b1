/*
 * A contract for something that moves by motion or force, can be stopped, and reports its
 * velocity.
 */
using UnityEngine;

namespace Horror.Behaviours
{
    public interface IMovementBehaviour
    {
        bool IsKinematic { get; set; }

        float Speed { get; set; }

        Vector3 Velocity { get; }

        void AddForce(Vector3 motion);

        void Move(Vector3 motion);

        void Stop();
    }
}
