/*
 * Asset holding separate enter and exit audio clip arrays, with helpers that pick one clip at
 * random from either array.
 */
using System;
using UnityEngine;
using Horror.Reactions;
using Horror.Effects;

namespace Horror.NoteSystem
{
    [CreateAssetMenu(menuName = "Horror/Audio/Create interaction audio pattern", fileName = nameof(InteractionAudioPattern))]
    public class InteractionAudioPattern : ScriptableObject
    {
        [SerializeField] public AudioClip[] enterAudioClips;
        [SerializeField] public AudioClip[] exitAudioClips;

        public AudioClip GetRandomEnterAudioClup()
        {
            return GetRandomClip(enterAudioClips);
        }

        public AudioClip GetRandomExitAudioClup()
        {
            return GetRandomClip(exitAudioClips);
        }

        public static AudioClip GetRandomClip(AudioClip[] clips)
        {
            if (clips is null || clips.Length == 0)
            {
                return null;
            }

            // Random.Range with int arguments excludes the maximum, so the index runs from 0 to
            // Length - 1; null or empty arrays return null instead.
            return clips[UnityEngine.Random.Range(0, clips.Length)];
        }
    }
}
