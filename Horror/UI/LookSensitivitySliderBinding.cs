/*
 * Bind sets the slider's ResponsiveValue to the LookSensitivity entry of the current user
 * account's GameSettings, read through GameVars each time it runs.
 */
using System;

namespace Horror.UI
{
    // Binds the sibling slider to GameSettings.LookSensitivity.
    [Serializable]
    public class LookSensitivitySliderBinding : ValueBindingBase<ResponsiveValueSlider>
    {
        protected override void Bind(ResponsiveValueSlider slider)
        {
            slider.ResponsiveValue = GameVars.UserAccount.GameSettings.LookSensitivity;
        }
    }
}
