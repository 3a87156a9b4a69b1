/*
 * Reacts to an interaction by turning the sibling DoorBehaviour: when the event has an interactor
 * it picks Inward or Outward from the interactor's side of the door, and otherwise it falls back
 * to OpenTurn.
 */
using Rise.Interactions;
using UnityEngine;

namespace Rise.Entities.Interactions
{
    [System.Serializable]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(DoorBehaviour))]
    public class InteractionDoorReaction : InteractionReactionBehaviour
    {
        public DoorBehaviour Door { get { if (m_Door == null) m_Door = GetComponent<DoorBehaviour>(); return m_Door; } }

        public override void React(InteractionEventData eventData)
        {
            // Without an interactor there is no position to measure the side from, so the side
            // test is skipped.
            if (eventData.Interactor != null)
            {
                var dir = (Door.transform.position - eventData.Interactor.transform.position).normalized;
                var angle = Vector3.SignedAngle(dir, Door.transform.forward, Vector3.up);

                Door.Turn(angle >= 0 ? DoorRotationDirection.Inward : DoorRotationDirection.Outward);
                return;
            }

            Door.OpenTurn();
        }

        private DoorBehaviour m_Door = null;
    }
}
