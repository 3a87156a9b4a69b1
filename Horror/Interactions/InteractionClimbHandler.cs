/*
 * Toggles the climb controller's target. Interacting with the object already targeted clears it,
 * and interacting with any other climbable switches to that one.
 */
using Horror.Behaviours;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionClimbHandler : InteractionHandlerBehaviour<InteractableClimb>
	{
		[SerializeField]
		public BaseClimbController controller;

		protected override bool Handle(InteractableClimb interactable) {
			if (interactable == null) {
				return false;
			}

			controller.Target = controller.Target == interactable.Target ? null : interactable.Target;
			return true;
		}
	}
}
