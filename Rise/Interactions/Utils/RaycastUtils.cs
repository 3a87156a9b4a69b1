using UnityEngine;

namespace Rise.Interactions.Utils {
    public static class RaycastUtils {
        /// <summary>
        /// Makes a raycast and tries to get a component from hitted object
        /// </summary>
        /// <param name="ray">Raycasted ray</param>
        /// <param name="distance">Max distance of hit</param>
        /// <param name="layer">Layer which the raycast is going to hit</param>
        /// <typeparam name="T">Type of expected component</typeparam>
        /// <returns>The found component or null if was not found</returns>
        public static T Raycast<T>(Ray ray, float distance, LayerMask layer) {
            // The return value is ignored; on a miss the hit struct stays default, so its collider
            // is null and the next check handles it.
            Physics.Raycast(ray, out var hit, distance, layer);
            if (hit.collider == null) return default(T);
            // Only the collider's own GameObject is searched, not its parents or children.
            return hit.collider.GetComponent<T>();
        }
    }
}
