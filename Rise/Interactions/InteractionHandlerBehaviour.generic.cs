/*
 * Typed handler base. CanInteract rejects null by throwing and accepts an interactable only when
 * its runtime type is assignable to T. Because Interact checks CanInteract first, the cast in
 * Handle then succeeds.
 */
using System;

namespace Rise.Interactions
{
    [Serializable]
    public abstract class InteractionHandlerBehaviour<T> : InteractionHandlerBehaviour
        where T : IInteractable
    {
        public override bool CanInteract(IInteractable interactable)
        {
            ValidateInteractable(interactable);
            return typeof(T).IsAssignableFrom(interactable.GetType());
        }

        protected override bool Handle(IInteractable interactable)
        {
            return Handle((T)interactable);
        }

        protected abstract bool Handle(T interactable);
    }
}
