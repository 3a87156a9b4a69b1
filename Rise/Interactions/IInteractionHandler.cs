/*
 * Contract for checking whether an interactable can be handled, then interacting with it.
 */
namespace Rise.Interactions
{
    public interface IInteractionHandler
    {
        bool CanInteract(IInteractable interactable);
        bool Interact(IInteractable interactable);
    }
}
