/*
 * Bind sets the slider's ResponsiveValue to the Framerate entry of the current user account's
 * GameSettings, read through GameVars each time it runs.
 */
using System;

namespace Horror.UI
{
    // Binds the sibling slider to GameSettings.Framerate.
    [Serializable]
    public class FramerateSliderBinding : ValueBindingBase<ResponsiveIntValueSlider>
    {
        protected override void Bind(ResponsiveIntValueSlider slider)
        {
            slider.ResponsiveValue = GameVars.UserAccount.GameSettings.Framerate;
        }
    }
}
