/*
 * Base component for handlers that drive an interaction. Interact asks CanInteract and then the
 * subclass's Handle. Only when both return true does it call the interactable's Interact with data
 * from CreateInteractionEventData, and only then does it return true.
 */
using System;
using UnityEngine;

namespace Rise.Interactions
{
    [Serializable]
    public abstract class InteractionHandlerBehaviour : MonoBehaviour, IInteractionHandler
    {
        public abstract bool CanInteract(IInteractable interactable);

        protected abstract bool Handle(IInteractable interactable);

        public bool Interact(IInteractable interactable)
        {
            if (!CanInteract(interactable))
                return false;

            if (Handle(interactable))
            {
                interactable.Interact(CreateInteractionEventData());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Throws ArgumentException for a null interactable; the generic subclass calls this from
        /// CanInteract.
        /// </summary>
        public static void ValidateInteractable(IInteractable interactable)
        {
            if (interactable == null)
            {
                throw new ArgumentException(nameof(interactable));
            }
        }

        /// <summary>
        /// Names this handler and its GameObject as interactor, with null Data; override to attach
        /// a payload.
        /// </summary>
        protected virtual InteractionEventData CreateInteractionEventData()
        {
            return new InteractionEventData(this, gameObject);
        }
    }
}
