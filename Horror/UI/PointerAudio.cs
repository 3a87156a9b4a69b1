/*
 * Plays a random clip from the audio bundle on pointer enter, exit and click through one
 * AudioSource. Each new clip replaces whatever the source was playing. An empty or missing clip
 * list plays nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Horror.UI
{
	[Serializable]
	public class PointerAudio : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
	{
		[SerializeField] public PointerAudioBundle audioBundle;
		[SerializeField] public AudioSource audioSource;



		public void OnPointerClick(PointerEventData eventData)
		{
			TryPlayRandomAudioClip(audioBundle.clickAudioClips);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			TryPlayRandomAudioClip(audioBundle.enterAudioClips);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			TryPlayRandomAudioClip(audioBundle.exitAudioClips);
		}



		private void TryPlayRandomAudioClip(AudioClip[] clips)
		{
			AudioClip clip = PointerAudioBundle.GetRandomClip(clips);

			if(clip == null)
			{
				return;
			}

			audioSource.clip = clip;
			audioSource.Play();
		}
	}
}
