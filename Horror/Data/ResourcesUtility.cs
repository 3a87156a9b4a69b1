/*
 * Helpers that load ScriptableObject assets from Resources. One fills a caller's field on first
 * use. The other reaches a package type's static Package property by reflection.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Horror.Data
{
    public static class ResourcesUtility
    {
        /// <summary>
        /// Loads only while the ref field is null and writes the result back, so later calls reuse
        /// it; a failed load logs a warning and returns null.
        /// </summary>
        public static TResource ResolveResource<TResource>(ref TResource resource, string resourcePath) where TResource : ScriptableObject
        {
            if (resource == null)
            {
                resource = Resources.Load<TResource>(resourcePath);
            }

            if (resource == null)
            {
                Debug.LogWarning(string.Format("Resource '{0}' was not loaded. Resource path: {1}", typeof(TResource).Name, resourcePath));
            }

            return resource;
        }

        public static TPackage ResolvePackage<TPackage, TElement>() where TPackage : ResourcePackage<TPackage, TElement> where TElement : ResourceElement
        {
            // Invokes the static Package getter by reflection and gives the same result as reading
            // ResourcePackage<TPackage, TElement>.Package, including null after a failed load.
            return typeof(ResourcePackage<TPackage, TElement>).GetProperty("Package").GetGetMethod().Invoke(null, Array.Empty<object>()) as TPackage;
        }
    }
}
