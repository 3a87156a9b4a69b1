/*
 * Base component that, on Awake, runs every cached attribute on its own members and then calls
 * Configure, so subclass setup sees the values those attributes set.
 */
using System.Reflection;

using Rise.Internal;
using UnityEngine;

namespace Rise
{
    [System.Serializable]
    public abstract class UBehaviour : MonoBehaviour
    {
        private void Awake()
        {
            UAttributeMapper.Instance.GetMembers(this).ExecuteAll(this);
            Configure();
        }

        protected virtual void Configure() { }
    }
}
