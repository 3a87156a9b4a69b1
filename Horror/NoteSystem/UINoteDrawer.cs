/*
 * Shows a note resource element in the UI by filling the background, title and text. On open it
 * plays an enter sound, turns off player input and freezes time. On close it plays an exit sound,
 * restores input and sets the time scale back to 1.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Horror.NoteSystem
{
	[System.Serializable]
	[RequireComponent(typeof(RectTransform))]
	public class UINoteDrawer : NoteDrawer<NoteResourceElement>
	{
		[SerializeField]
		public TMP_Text titleField;
		[SerializeField]
		public TMP_Text textField;
		[SerializeField]
		public Image backgroundImage;
		[SerializeField]
		public AudioSource audioSource;

		protected override void DrawCore(NoteResourceElement note)
		{
			backgroundImage.sprite = note.BackgroundImage;

			titleField.text = note.Title;
			textField.text = note.Text;
		}

		protected override void OnOpen()
		{
			PlayAudio(ActiveNote.audioPattern.GetRandomEnterAudioClup());

			GameVars.PlayerInputActive.Value = false;
			base.OnOpen();
			Time.timeScale = 0f;
		}

		protected override void OnClose()
		{
			// Reads ActiveNote, so Close needs a Draw to have run before it.
			PlayAudio(ActiveNote.audioPattern.GetRandomExitAudioClup());

			GameVars.PlayerInputActive.Value = true;
			base.OnClose();
			Time.timeScale = 1f;
		}

		private void PlayAudio(AudioClip clip)
		{
			audioSource.clip = clip;
			audioSource.Play();
		}
	}
}
