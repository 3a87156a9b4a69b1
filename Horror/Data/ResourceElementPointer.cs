using System;
using UnityEngine;

namespace Horror.Data
{
    // Points at a package element by its guid.
    [Serializable]
    public class ResourceElementPointer<TPackage, TElement>
        where TPackage : ResourcePackage<TPackage, TElement>
        where TElement : ResourceElement
    {
        [SerializeField]
        private string m_Guid;

        public ResourceElementPointer()
        {
        }

        public ResourceElementPointer(TElement element)
        {
            m_Guid = element.Guid;
        }

        public TPackage Package => ResourcesUtility.ResolvePackage<TPackage, TElement>();

        // Looked up on every read, so it is always the package's own instance.
        public TElement Element => Package == null ? null : Package.GetElementByGuid(m_Guid);

        public bool IsConnected => Element != null;
    }
}
