/*
 * Turns a GameItemObject into a pickup. InteractionItemHandler reads ItemPointer to put the item
 * in the bag, and the interaction itself removes the object through GameItemObject.RemoveObject.
 */
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	[RequireComponent(typeof(GameItemObject))]
	public class InteractableItem : InteractableBehaviour
	{
		private GameItemObject m_GameItemObject;
		public GameItemObject GameItemObject => this.ResolveComponent(ref m_GameItemObject);
		
		public GameItemPointer ItemPointer => GameItemObject?.ItemPointer;
		
		protected override void HandleInteraction(InteractionEventData eventData)
		{
			GameItemObject.RemoveObject();
		}
	}
}
