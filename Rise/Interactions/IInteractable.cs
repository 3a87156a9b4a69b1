/*
 * Contract for objects that accept an interaction and announce it through an event.
 */
namespace Rise.Interactions
{
    public interface IInteractable
    {
        InteractEvent OnInteract { get; }
        void Interact(InteractionEventData eventData);
    }
}
