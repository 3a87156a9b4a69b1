using System;
using UnityEngine;

namespace Horror.AI
{
    // The monster's eyes: this transform's position and forward.
    [Serializable]
    public class DetectorViewport : MonoBehaviour
    {
        [SerializeField]
        public float viewAngle = 90f;

        [SerializeField]
        public float viewDistance = 15f;

        [SerializeField]
        public LayerMask obstacleLayer = ~0;

        public bool IsVisible(Collider target)
        {
            if (target == null)
            {
                return false;
            }

            Vector3 eyes = transform.position;
            Vector3 direction = target.bounds.center - eyes;
            float distance = direction.magnitude;

            // Outside the view cone or too far away.
            if (distance > viewDistance || Vector3.Angle(transform.forward, direction) > viewAngle * 0.5f)
            {
                return false;
            }

            // The first thing hit on the way to the target must be the target itself.
            if (Physics.Raycast(eyes, direction.normalized, out RaycastHit hit, distance, obstacleLayer, QueryTriggerInteraction.Ignore))
            {
                return hit.collider == target;
            }

            return true;
        }
    }
}
