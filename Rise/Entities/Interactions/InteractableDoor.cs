/*
 * Turns the sibling DoorBehaviour when this object is interacted with, choosing the turn direction
 * from where the interactor stands relative to the door's forward axis.
 */
using Rise.Interactions;
using UnityEngine;

namespace Rise.Entities.Interactions
{
    [System.Serializable]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(DoorBehaviour))]
    public class InteractableDoor : InteractableBehaviour
    {
        public DoorBehaviour Door { get { if (m_Door == null) m_Door = GetComponent<DoorBehaviour>(); return m_Door; } }

        protected override void HandleInteraction(InteractionEventData eventData)
        {
            var dir = (Door.transform.position - eventData.Interactor.transform.position).normalized;
            // Signed angle around world up from the interactor-to-door direction to the door's
            // forward axis; an angle of exactly zero counts as Inward.
            var angle = Vector3.SignedAngle(dir, Door.transform.forward, Vector3.up);

            Door.Turn(angle >= 0 ? DoorRotationDirection.Inward : DoorRotationDirection.Outward);
        }

        private DoorBehaviour m_Door = null;
    }
}
