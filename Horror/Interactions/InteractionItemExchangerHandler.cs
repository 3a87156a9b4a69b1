/*
 * Swaps the backpack's active item for the exchanger's out item when it matches the exchanger's in
 * item. Any other item, or none, leaves the backpack unchanged and refuses.
 */
using Horror.Behaviours;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionItemExchangerHandler : InteractionHandlerBehaviour<InteractableItemExchanger>
	{
		[SerializeField] public Backpack backpack;

		protected override bool Handle(InteractableItemExchanger interactable) {
			if (interactable == null) {
				return false;
			}

			var activeItem = backpack?.ActiveItem?.GameItem;

			if (activeItem == null || activeItem != interactable.inItem.Element) {
				return false;
			}

			backpack.RemoveActiveItem();
			backpack.Add(interactable.outItem.Element);
			
			return true;
		}
	}
}
