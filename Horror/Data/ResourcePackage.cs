/*
 * Base for ScriptableObject assets that hold a serialized list of elements and are loaded by type
 * from a Resources folder. The static Package property builds a path from the type's
 * CreateAssetMenu fileName, loads the asset and caches it for each closed generic type. Elements
 * exposes the list read-only. The Guid lookups and Add/Remove work directly on the underlying
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Horror.Data
{
    [System.Serializable]
    public abstract class ResourcePackage<TPackage, TElement> : ScriptableObject where TPackage : ResourcePackage<TPackage, TElement> where TElement : ResourceElement
    {
        [SerializeField]
        protected List<TElement> m_Elements = new List<TElement>();

        /// <summary>
        /// A static field in a generic class, so each TPackage/TElement pair keeps its own cached
        /// asset.
        /// </summary>
        private static TPackage m_Package;


        public static TPackage Package
        {
            get
            {
                // The attribute is looked up by reflection on every access, even after the asset
                // is cached.
                var attribute = typeof(TPackage).GetCustomAttributes(
                    typeof(CreateAssetMenuAttribute), false
                    ).Cast<CreateAssetMenuAttribute>().FirstOrDefault(
                    attr => attr != null
                    );

                // The path is Packages/ followed by the CreateAssetMenu fileName, or by the type
                // name when the attribute is absent; ActorPoseResourcePackage therefore resolves
                // to Packages/ActorPoseResources.
                var path = string.Format("Packages/{0}", attribute?.fileName ?? typeof(TPackage).Name);

                // Loads only when nothing is cached; Unity's overloaded == also treats a destroyed
                // asset as null, so such an asset is loaded again.
                if (m_Package == null)
                {
                    m_Package = Resources.Load<TPackage>(path);
                }

                // While the asset stays unloaded, every access logs this error and returns null.
                if (m_Package == null)
                {
                    Debug.LogError(string.Format("Resource '{0}' was not loaded. Try changefileName at 'CreateAssetMenu' attribute. Resource path: {1}", typeof(TPackage).Name, path));
                }

                return m_Package;
            }
        }

        private ReadOnlyCollection<TElement> m_ReadonlyCollection;
        public ReadOnlyCollection<TElement> Elements
        {
            get
            {
                // The wrapper is created once, over the list held at the time of first access, and
                // it shows later Add/Remove calls on that same list.
                if (m_ReadonlyCollection == null)
                {
                    m_ReadonlyCollection = m_Elements.AsReadOnly();
                }

               
                return m_ReadonlyCollection;
            }
        }


        /// <summary>
        /// Returns the first match or null; Guids are compared with string ==, so matching is
        /// ordinal and case-sensitive.
        /// </summary>
        public TElement GetElementByGuid(string guid)
        {
            return m_Elements.FirstOrDefault(element => element.Guid == guid);
        }

        public int GetElementIndex(string guid)
        {
            // Returns -1 when no element matches, unless the list holds a null entry, which
            // IndexOf(null) would find.
            return m_Elements.IndexOf(GetElementByGuid(guid));
        }

        public int GetElementIndex(TElement element)
        {
            return m_Elements.IndexOf(element);
        }

        public bool Remove(TElement element)
        {
            return m_Elements.Remove(element);
        }

        public bool Add(TElement element)
        {
            if (element is null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // Elements are unique by Guid, so an element whose Guid is already present is rejected
            // with false rather than an exception.
            if (m_Elements.Any(i => i.Guid == element.Guid))
            {
                return false;
            }

            m_Elements.Add(element);
            return true;
        }


    }
}
