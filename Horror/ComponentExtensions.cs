/*
 * Offers ComponentResolveExtensions as extension methods, so a component or GameObject can lazily
 * resolve a cached component field with call syntax.
 */
using UnityEngine;
using Horror.Behaviours;

namespace Horror
{
    public static class ComponentExtensions
    {
        public static T ResolveComponent<T>(this Component component, ref T field) where T : Component
        {
            return ComponentResolveExtensions.ResolveComponent(component, ref field);
        }

        public static T ResolveComponent<T>(this GameObject gameObject, ref T field) where T : Component
        {
            return ComponentResolveExtensions.ResolveComponent(gameObject, ref field);
        }

        /// <summary>
        /// The component argument is not used here. The lookup runs on the given gameObject, which
        /// lets a behaviour cache a component found on another object.
        /// </summary>
        public static T ResolveComponent<T>(this Component component, GameObject gameObject, ref T field) where T : Component
        {
            return ComponentResolveExtensions.ResolveComponent(gameObject, ref field);
        }
    }
}
