using Rise.Interactions;
using UnityEngine;

namespace Rise.Entities.Interactions
{
    [System.Serializable]
    [AddComponentMenu("Rise/Interactions/Create Interaction Door Handler")]
    public sealed class InteractionDoorHandler : InteractionHandlerBehaviour<InteractableDoor>
    {
        /// <summary>
        /// Accepts every InteractableDoor; the door turns away from the interactor itself.
        /// </summary>
        protected override bool Handle(InteractableDoor interactable)
        {
            return true;
        }
    }
}
