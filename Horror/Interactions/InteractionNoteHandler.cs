/*
 * Opens a note: finds the note drawer and draws the element the interacted Note points to, and any
 * non-null note counts as handled.
 */
using Horror.NoteSystem;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionNoteHandler : InteractionHandlerBehaviour<InteractableNote>
	{
		protected override bool Handle(InteractableNote interactable) {
			if (interactable == null) {
				return false;
			}

			var drawer = NoteDrawer<NoteResourceElement>.FindDrawer();
			drawer.Draw(interactable.Note.notePointer.Element);
			
			return true;
		}
	}
}
