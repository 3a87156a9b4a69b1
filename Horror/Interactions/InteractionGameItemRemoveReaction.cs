/*
 * A game reaction that removes the actor's active bag item when the game is entered.
 */
using Horror.Behaviours.Interactable;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionGameItemRemoveReaction : InteractionGameReaction {
		public override void EnterReaction() {
			InteractionHandler.Actor.ActorComponents.Bag.RemoveActiveItem();
		}

		public override void ExitReaction() { }
	}
}
