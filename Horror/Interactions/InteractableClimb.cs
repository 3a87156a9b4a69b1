/*
 * Marks an object as climbable and exposes the required ClimbableObject on the same GameObject;
 * InteractionClimbHandler reads Target, so HandleInteraction does nothing.
 */
using Horror.Behaviours;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	[RequireComponent(typeof(ClimbableObject))]
	public class InteractableClimb : InteractableBehaviour
	{
		private ClimbableObject m_Target;
		public ClimbableObject Target => this.ResolveComponent(ref m_Target);
		
		protected override void HandleInteraction(InteractionEventData eventData)
		{
		}
	}
}
