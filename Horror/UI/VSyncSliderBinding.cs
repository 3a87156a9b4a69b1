/*
 * Bind sets the slider's ResponsiveValue to the VSync entry of the current user account's
 * GameSettings, read through GameVars each time it runs.
 */
using System;

namespace Horror.UI
{
    // Binds the sibling slider to GameSettings.VSync.
    [Serializable]
    public class VSyncSliderBinding : ValueBindingBase<ResponsiveIntValueSlider>
    {
        protected override void Bind(ResponsiveIntValueSlider slider)
        {
            slider.ResponsiveValue = GameVars.UserAccount.GameSettings.VSync;
        }
    }
}
