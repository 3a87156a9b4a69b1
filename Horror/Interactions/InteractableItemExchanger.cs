/*
 * Holds only the item to take and the item to give back; InteractionItemExchangerHandler performs
 * the swap, so HandleInteraction is empty.
 */
using Horror.Behaviours;
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	public class InteractableItemExchanger : InteractableBehaviour
	{
		[SerializeField] public GameItemPointer inItem;
		[SerializeField] public GameItemPointer outItem;

		protected override void HandleInteraction(InteractionEventData eventData)
		{
		}
	}
}
