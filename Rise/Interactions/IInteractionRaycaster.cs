/*
 * Contract for casting a ray to find an interactable, using either stored or explicit layer mask
 * and distance.
 */
using UnityEngine;

namespace Rise.Interactions
{
    public interface IInteractionRaycaster
    {
        LayerMask Layer { get; set; }
        float Distance { get; set; }
        IInteractable Raycast(Ray ray);
        IInteractable Raycast(Ray ray, float distance, LayerMask layer);
    }
}
