/*
 * Links an object that has a collider to the interactable it stands for, so a raycast that hits
 * this collider can find that interactable.
 */
using UnityEngine;

namespace Rise.Interactions {
    [System.Serializable]
    [RequireComponent(typeof(Collider))]
    [AddComponentMenu("Rise/Interactions/Create Interaction Detector")]
    public sealed class InteractionDetector : MonoBehaviour, IInteractionDetector {
        [SerializeField] public InteractableBehaviour interactable;

        public IInteractable GetInteractableObject() {
            return interactable;
        }
    }
}
