/*
 * Handler that accepts every Interactable it is given and reports success without doing any
 * further work.
 */
using UnityEngine;

namespace Rise.Interactions {
    [System.Serializable]
    [AddComponentMenu("Rise/Interactions/Create Interaction Handler")]
    public sealed class InteractionHandler : InteractionHandlerBehaviour<Interactable> {
        protected override bool Handle(Interactable interactable) {
            return true;
        }
    }
}
