/*
 * Bind gives the QualitySettingsSlider the GraphicsQuality entry of the current user account's
 * GameSettings, read through GameVars each time it runs.
 */
using System;

namespace Horror.UI
{
    // Binds the sibling slider to GameSettings.GraphicsQuality.
    [Serializable]
    public class GraphicsQualitySliderBinding : ValueBindingBase<QualitySettingsSlider>
    {
        protected override void Bind(QualitySettingsSlider slider)
        {
            slider.ResponsiveValue = GameVars.UserAccount.GameSettings.GraphicsQuality;
        }
    }
}
