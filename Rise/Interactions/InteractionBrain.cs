using System.Linq;
using UnityEngine;

namespace Rise.Interactions {
    /// <summary>
    /// Provides functionality of interacting with interactables and gives reference of raycast instance
    /// </summary>
    [System.Serializable]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(IInteractionRaycaster))]
    [AddComponentMenu("Rise/Interactions/Create Interaction Brain")]
    public sealed class InteractionBrain : MonoBehaviour {
        [SerializeField] public InteractionHandlerProviderBehaviour handlersProvider;

        IInteractionRaycaster m_Raycaster;

        /// <summary>
        /// Contains reference to assigned raycast module 
        /// </summary>
        public IInteractionRaycaster Raycaster {
            get {
                // Resolved lazily and cached, so the component lookup runs once per brain, on
                // first use.
                if (m_Raycaster == null) {
                    m_Raycaster = GetComponent<IInteractionRaycaster>();
                }
                return m_Raycaster;
            }
        }

        /// <summary>
        /// Interact with found interactable
        /// </summary>
        /// <param name="interactable">Interactable object</param>
        /// <returns>Success flag</returns>
        public bool Interact(IInteractable interactable) {
            var handler = FindHandler(interactable);
            if (handler == null) {
                // A missing handler only logs a warning and returns false, so the caller sees a
                // failed interaction rather than an exception.
                Debug.LogWarning(
                    $"Interaction handler for interactable type '{interactable.GetType().Name}' not found");
                return false;
            }

            return handler.Interact(interactable);
        }


        /// <summary>
        /// Makes a raycast and interacting with interactable found at the end of the ray
        /// </summary>
        /// <param name="camera">Camera from which the ray should be calculated</param>
        /// <param name="pointerPosition">Screen position of pointer from which the ray should be calculated</param>
        /// <returns>Returns success flag</returns>
        public bool RaycastAndInteract(Camera camera, Vector2 pointerPosition) {
            var interactable = Raycaster.Raycast(camera, pointerPosition);

            // Short-circuits on a miss, so Interact is never called with null.
            return interactable != null && Interact(interactable);
        }

        /// <summary>
        /// Throws when no provider is assigned, so a scene left unwired fails loudly instead of
        /// reporting every interaction as unhandled.
        /// </summary>
        IInteractionHandler FindHandler(IInteractable interactable) {
            if (handlersProvider == null) {
                throw new System.NullReferenceException("Handlers provider is null");
            }

            // Handler order decides the winner: the first one whose CanInteract accepts the
            // interactable runs, and later matches are ignored. Returns null when none accept.
            return handlersProvider.FirstOrDefault(handler => handler.CanInteract(interactable));
        }
    }
}
