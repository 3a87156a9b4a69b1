/*
 * Treats a configured item as a key. Activate succeeds only when the backpack's active item is
 * inItem's element, and it can use up that item; InteractionItemActivatorHandler calls it with its
 * own backpack.
 */
using Horror.Behaviours;
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	public class InteractableItemActivator : InteractableBehaviour
	{
		[SerializeField] public GameItemPointer inItem;
		[SerializeField] public bool removeItemFromBackpackOnActivated = false;

		public bool CanActivate(Backpack backpack) => backpack?.ActiveItem?.GameItem == inItem.Element;
		
		public bool Activate(Backpack backpack) {
			if (!CanActivate(backpack)) {
				return false;
			}

			if (removeItemFromBackpackOnActivated) {
				backpack.RemoveActiveItem();
			}

			return true;
		}
		
		protected override void HandleInteraction(InteractionEventData eventData)
		{
		}
	}
}
