/*
 * Passes the interacted activator this handler's backpack and succeeds only when Activate accepts
 * the backpack's active item.
 */
using Horror.Behaviours;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionItemActivatorHandler : InteractionHandlerBehaviour<InteractableItemActivator>
	{
		[SerializeField] public Backpack backpack;

		protected override bool Handle(InteractableItemActivator interactable) {
			return interactable != null && interactable.Activate(backpack);
		}
	}
}
