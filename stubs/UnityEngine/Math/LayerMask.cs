// Stand-in for UnityEngine.LayerMask (Unity engine, not available here): 32-bit layer mask.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public override string ToString() => m_Mask.ToString();
    }
}
