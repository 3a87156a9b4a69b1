/*
 * Hands the actor's active bag item to a collector and removes it from the bag only when the
 * collector accepts it, so a refused item stays held and no active item means refusal.
 */
using Horror.Actors;
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionCollectorHandler : InteractionHandlerBehaviour<InteractableCollector> {
		[SerializeField] public ActorMotor actor;
		public Behaviours.Backpack Backpack => actor.ActorComponents.Bag;

		protected override bool Handle(InteractableCollector interactable) {
			if (interactable == null || Backpack.ActiveItem == null) {
				return false;
			}

			var collected = interactable.Collect(Backpack.ActiveItem.GameItem);
			
			if (collected) {
				Backpack.RemoveActiveItem();
			}

			return collected;
		}
	}
}
