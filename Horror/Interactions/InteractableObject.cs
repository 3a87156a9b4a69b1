/*
 * Names an item that InteractionObjectHandler looks for in the backpack; interacting with it does
 * nothing.
 */
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	public class InteractableObject : InteractableBehaviour
	{
		[SerializeField] public GameItemPointer item;
		
		protected override void HandleInteraction(InteractionEventData eventData)
		{
		}
	}
}
