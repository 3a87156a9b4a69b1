/*
 * Base component that exposes a subclass-supplied handler array as an IInteractionHandlerProvider.
 * Count, the indexer, Get and both enumerators read the Handlers property on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rise.Interactions
{
    [Serializable]
    public abstract class InteractionHandlerProviderBehaviour : MonoBehaviour,
        IInteractionHandlerProvider
    {
        public int Count => Handlers.Length;

        protected abstract IInteractionHandler[] Handlers { get; }

        /// <summary>
        /// An index outside 0 to Count-1 throws IndexOutOfRangeException from the array access.
        /// </summary>
        public IInteractionHandler this[int index] => Handlers[index];

        public IInteractionHandler Get(int index) => this[index];

        public IEnumerator<IInteractionHandler> GetEnumerator() =>
            Handlers.Cast<IInteractionHandler>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => Handlers.GetEnumerator();
    }
}
