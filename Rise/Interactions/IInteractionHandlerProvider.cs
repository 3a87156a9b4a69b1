/*
 * Contract for a countable, indexable and enumerable collection of interaction handlers.
 */
using System.Collections.Generic;

namespace Rise.Interactions
{
    public interface IInteractionHandlerProvider : IEnumerable<IInteractionHandler>
    {
        int Count { get; }

        IInteractionHandler this[int index] { get; }

        IInteractionHandler Get(int index);
    }
}
