/*
 * Abstract path that climb controllers query for its closest point, for a step along it for a
 * signed distance, and for whether a point lies within a threshold of either end. endForce scales
 * the push along ForwardDirection given when a climber leaves at the end.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [Serializable]
    public abstract class ClimbableObject : MonoBehaviour
    {
        [SerializeField]
        public float endForce = 0.5f;

        public abstract Vector3 ForwardDirection { get; }

        public abstract Vector3 GetClosestPoint(Vector3 position);

        public abstract Vector3 GetNextPosition(float direction);

        public abstract bool IsOnPathEnd(Vector3 position, float threshold);

        public abstract bool IsOnPathStart(Vector3 position, float threshold);
    }
}
