/*
 * Turns a screen position into a ray through the given camera and passes that ray to the
 * raycaster.
 */
using UnityEngine;

namespace Rise.Interactions {
    public static class InteractionRaycasterExtensions {
        public static IInteractable Raycast(this IInteractionRaycaster raycaster, Camera camera, Vector2 pointerPosition) {
            return raycaster.Raycast(camera.ScreenPointToRay(pointerPosition));
        }
    }
}
