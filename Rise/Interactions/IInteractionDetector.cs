/*
 * Contract for a component that locates and returns an interactable object.
 */
namespace Rise.Interactions
{
    public interface IInteractionDetector
    {
        IInteractable GetInteractableObject();
    }
}
