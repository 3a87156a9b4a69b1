/*
 * Base component for interactables. Interact first runs the subclass's HandleInteraction, then
 * raises the serialized OnInteract event with the same data. Because of this order, listeners see
 * the state left after handling.
 */
using System;
using UnityEngine;

namespace Rise.Interactions
{
    [DisallowMultipleComponent]
    [Serializable]
    public abstract class InteractableBehaviour : MonoBehaviour, IInteractable
    {
        [SerializeField]
        private InteractEvent m_OnInteract = new InteractEvent();

        public InteractEvent OnInteract => m_OnInteract;

        public void Interact(InteractionEventData eventData)
        {
            HandleInteraction(eventData);
            OnInteract.Invoke(eventData);
        }

        protected abstract void HandleInteraction(InteractionEventData eventData);
    }
}
