/*
 * Concrete interactable that does nothing itself when an interaction reaches it.
 */
using UnityEngine;

namespace Rise.Interactions {
    /// <summary>
    /// Concrete implementation of interactable
    /// </summary>
    [System.Serializable]
    [AddComponentMenu("Rise/Interactions/Create Interactable")]
    public sealed class Interactable : InteractableBehaviour {
        protected override void HandleInteraction(InteractionEventData eventData) {
        }
    }
}
