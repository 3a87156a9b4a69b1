/*
 * A game reaction that, when removeEntryItem is set, takes the actor's active bag item on entry,
 * and puts the configured out item into the bag on exit. It reaches the bag through the handler
 * that entered the game.
 */
using Horror.Behaviours.Interactable;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionGameItemExchangerReaction : InteractionGameReaction {
		[SerializeField] private GameItemPointer m_OutItemPointer;
		public GameItemPointer OutItemPointer => m_OutItemPointer;
		
		[SerializeField] public bool removeEntryItem = true;

		public override void EnterReaction() {
			if (removeEntryItem) {
				InteractionHandler.Actor.ActorComponents.Bag.RemoveActiveItem();
			}
		}

		public override void ExitReaction() {
			InteractionHandler.Actor.ActorComponents.Bag.Add(OutItemPointer.Element);
		}
	}
}
