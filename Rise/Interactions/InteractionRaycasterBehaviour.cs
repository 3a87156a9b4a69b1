/*
 * Base component for raycasters that keeps a serialized layer mask and maximum distance. The
 * one-argument Raycast passes these stored values to the abstract overload. Subclasses implement
 * that overload to return the interactable that was hit.
 */
using System;
using UnityEngine;

namespace Rise.Interactions
{
    [DisallowMultipleComponent]
    [Serializable]
    public abstract class InteractionRaycasterBehaviour : MonoBehaviour,
        IInteractionRaycaster
    {
        [SerializeField]
        private LayerMask m_Layer;

        [SerializeField]
        private float m_Distance;

        public LayerMask Layer
        {
            get => m_Layer;
            set => m_Layer = value;
        }

        public float Distance
        {
            get => m_Distance;
            set => m_Distance = value;
        }

        public IInteractable Raycast(Ray ray)
        {
            return Raycast(ray, Distance, Layer);
        }

        public abstract IInteractable Raycast(Ray ray, float distance, LayerMask layer);
    }
}
