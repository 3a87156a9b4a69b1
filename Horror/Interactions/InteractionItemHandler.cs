/*
 * Picks up an InteractableItem into the actor's bag: the actor first drops its active item, then
 * the game item the pickup points to is wrapped in a new BagItem and added.
 */
using Horror.Actors;
using Horror.Behaviours;
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionItemHandler : InteractionHandlerBehaviour<InteractableItem>
	{
		[SerializeField] public ActorMotor actor;

		public Backpack Backpack => actor.ActorComponents.Bag;
		
		protected override bool Handle(InteractableItem interactable) {
			if (interactable == null) {
				return false;
			}
			
			var pointer = interactable.ItemPointer;

			if (pointer != null && pointer.Element != null) {
				actor.DropActiveItemFromBag();
				
				var gameItem = pointer.Element;
				var item = BagItem.Create(gameItem);

				Backpack.Add(item);
				return true;
			}

			// Reached when the pickup has no pointer or its pointer has no element, so nothing is
			// dropped or added.
			Debug.LogWarning($"{name}: You did not add prefab to GameItems resources?");
			
			return false;
		}
	}
}
