/*
 * Base for components that InteractableGame runs on enter and exit; InteractionHandler is set only
 * between those calls, since Caller is assigned and cleared around them.
 */
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	[RequireComponent(typeof(InteractableGame))]
	public abstract class InteractionGameReaction : MonoBehaviour {
		private InteractableGame m_Interaction;
		public InteractableGame Interaction => this.ResolveComponent(ref m_Interaction);

		public InteractionGameHandler InteractionHandler => Interaction.Caller;

		public abstract void EnterReaction();

		public abstract void ExitReaction();
	}
}
