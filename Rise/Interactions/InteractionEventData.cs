/*
 * Immutable payload passed to interactables and their listeners. It holds the handler that
 * triggered the interaction, the acting GameObject and an optional object of any type.
 */
using UnityEngine;

namespace Rise.Interactions
{
    public class InteractionEventData
    {
        public IInteractionHandler Handler { get; }

        public GameObject Interactor { get; }

        public object Data { get; }

        /// <summary>
        /// Each shorter constructor chains to the three-argument one, so Interactor and Data stay
        /// null when they are omitted.
        /// </summary>
        public InteractionEventData(IInteractionHandler handler)
            : this(handler, null)
        {
        }

        public InteractionEventData(IInteractionHandler handler, GameObject interactor)
            : this(handler, interactor, null)
        {
        }

        public InteractionEventData(IInteractionHandler handler,
            GameObject interactor, object data)
        {
            Handler = handler;
            Interactor = interactor;
            Data = data;
        }
    }
}
