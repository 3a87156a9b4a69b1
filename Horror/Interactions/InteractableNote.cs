/*
 * Exposes the required Note on the same GameObject so InteractionNoteHandler can draw its content;
 * the interaction itself does nothing.
 */
using Horror.NoteSystem;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	[RequireComponent(typeof(Note))]
	public class InteractableNote : InteractableBehaviour
	{
		private Note m_Note;
		public Note Note => this.ResolveComponent(ref m_Note);

		protected override void HandleInteraction(InteractionEventData eventData)
		{
		}
	}
}
