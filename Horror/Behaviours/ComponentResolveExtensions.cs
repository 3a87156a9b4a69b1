/*
 * Looks up a cached component field lazily. GetComponent runs only while the field compares equal
 * to null and stores what it finds, so later calls return the stored reference without another
 * lookup.
 */
using UnityEngine;

namespace Horror.Behaviours
{
    public static class ComponentResolveExtensions
    {
        public static T ResolveComponent<T>(Component component, ref T field) where T : Component
        {
            return field == null ? field = component.GetComponent<T>() : field;
        }

        public static T ResolveComponent<T>(GameObject gameObject, ref T field) where T : Component
        {
            return field == null ? field = gameObject.GetComponent<T>() : field;
        }
    }
}
