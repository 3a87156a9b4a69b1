/*
 * Bind sets the slider's ResponsiveValue to the AudioVolume entry of the current user account's
 * GameSettings, read through GameVars each time it runs.
 */
using System;

namespace Horror.UI
{
    // Binds the sibling slider to GameSettings.AudioVolume.
    [Serializable]
    public class AudioVolumeSliderBinding : ValueBindingBase<ResponsiveValueSlider>
    {
        protected override void Bind(ResponsiveValueSlider slider)
        {
            slider.ResponsiveValue = GameVars.UserAccount.GameSettings.AudioVolume;
        }
    }
}
