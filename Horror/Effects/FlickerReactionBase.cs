/*
 * Turns a reaction event into an intensity from the sender's distance to this object's position,
 * measured against the collider's extent toward the sender. It resets intensity to zero when the
 * reaction finishes. Subclasses decide where the value is applied.
 */
using UnityEngine;
using Horror.Reactions;

namespace Horror.Effects
{
    [System.Serializable]
    public abstract class FlickerReactionBase : ReactionBehaviour
    {
        private float m_MaxDistance;
        private float m_MaxColliderBoundsSize;
        private Vector3 m_ReactRaycastPoint;
        private Vector3 m_ClosestColliderPoint;

        protected override void OnFinish()
        {
            UpdateIntensity(0f);
        }

        protected override void OnReact(IReactionEventData eventData)
        {
            m_MaxColliderBoundsSize = Mathf.Max(
                Collider.bounds.size.x,
                Collider.bounds.size.y,
                Collider.bounds.size.z
                );

            // Steps from this object's position toward the sender by the largest bounds size;
            // ClosestPoint of that point gives a collider point in the sender's direction, and its
            // distance from the position becomes the reference distance.
            m_ReactRaycastPoint = transform.position + (eventData.Sender.transform.position - transform.position).normalized * m_MaxColliderBoundsSize;
            m_ClosestColliderPoint = Collider.ClosestPoint(m_ReactRaycastPoint);
            m_MaxDistance = Vector3.Distance(m_ClosestColliderPoint, transform.position);

            // With a reference distance of 4 and the sender 1 away, the intensity is 1 - 1/4 =
            // 0.75; a sender at the edge gives 0, a sender beyond it gives a negative value, and a
            // zero reference distance divides by zero.
            UpdateIntensity(1f - (Vector3.Distance(transform.position, eventData.Sender.transform.position) / m_MaxDistance));
        }

        protected abstract void UpdateIntensity(float intensity);
    }
}
