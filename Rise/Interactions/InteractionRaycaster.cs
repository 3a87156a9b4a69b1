/*
 * Resolves a ray to an interactable through the IInteractionDetector on the hit collider, and
 * returns null on a miss or when the collider has no detector.
 */
using UnityEngine;
using Rise.Interactions.Utils;

namespace Rise.Interactions {
    [System.Serializable]
    [AddComponentMenu("Rise/Interactions/Create Interaction Raycaster")]
    public sealed class InteractionRaycaster : InteractionRaycasterBehaviour {
        public override IInteractable Raycast(Ray ray, float distance, LayerMask layer) {
            return RaycastUtils.Raycast<IInteractionDetector>(ray, distance, layer)?.GetInteractableObject();
        }
    }
}
