/*
 * An asset holding clip lists for pointer enter, exit and click, with a helper that picks one clip
 * at random.
 */
using UnityEngine;

namespace Horror.UI
{
	[CreateAssetMenu(menuName = "Horror/PointerAudioBundle", fileName = "Pointer audio bundle")]
	public class PointerAudioBundle : ScriptableObject
	{
		[SerializeField] public AudioClip[] enterAudioClips;
		[SerializeField] public AudioClip[] exitAudioClips;
		[SerializeField] public AudioClip[] clickAudioClips;



		public static AudioClip GetRandomClip(AudioClip[] clips)
		{
			if (clips == null || clips.Length == 0)
			{
				return null;
			}

			// The integer Range excludes its upper bound, so any index from 0 to Length - 1 can be
			// chosen.
			return clips[Random.Range(0, clips.Length)];
		}
	}
}
