using System;
using UnityEngine;

namespace Horror.Data
{
    [Serializable]
    public class ResourceElement
    {
        [SerializeField]
        private string m_Guid;

        // A new element gets a fresh guid; a loaded asset overwrites it with the stored one.
        public ResourceElement() : this(System.Guid.NewGuid().ToString())
        {
        }

        public ResourceElement(string guid)
        {
            m_Guid = guid;
        }

        public string Guid => m_Guid;
    }
}
