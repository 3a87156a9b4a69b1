/*
 * Adds sounds to a screen activity. After the base show or hide logic runs, the matching clip
 * plays on the assigned AudioSource. Nothing plays when either the clip or the source is missing.
 */
using Horror.Activities;
using System;
using UnityEngine;

namespace Horror.Screens
{
    [Serializable]
    public class ScreenActivity : AnimatableActivity
    {
        #region Fields and properties

        [SerializeField]
        public AudioSource audioSource;

        [SerializeField]
        public AudioClip showSound;

        [SerializeField]
        public AudioClip hideSound;

        #endregion

        #region Activities

        public override void Hide()
        {
            base.Hide();

            TryPlayAudio(hideSound);
        }

        public override void Show()
        {
            base.Show();

            TryPlayAudio(showSound);
        }

        #endregion

        #region Helpers

        void TryPlayAudio(AudioClip clip)
        {
            if (clip == null)
                return;

            if (audioSource == null)
                return;

            // One source serves both clips, so a hide sound replaces a show sound that is still
            // playing.
            audioSource.clip = clip;
            audioSource.Play();
        }

        #endregion
    }

}
