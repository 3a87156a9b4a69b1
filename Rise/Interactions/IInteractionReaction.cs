/*
 * Contract for something that responds to an interaction's event data.
 */
namespace Rise.Interactions
{
    public interface IInteractionReaction
    {
        void React(InteractionEventData eventData);
    }
}
