/*
 * Succeeds only when the backpack already holds the object's item; the backpack is checked but
 * never changed.
 */
using Horror.Behaviours;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	public class InteractionObjectHandler : InteractionHandlerBehaviour<InteractableObject>
	{
		[SerializeField] public Backpack backpack;

		protected override bool Handle(InteractableObject interactable) {
			if (interactable == null) {
				return false;
			}

			return backpack.Contains(interactable.item.Element);
		}
	}
}
