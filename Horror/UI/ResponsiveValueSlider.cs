/*
 * Two-way binding between a Slider and a float ResponsiveValue that copies each side into the
 * other whenever one changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Horror.UI
{
    [RequireComponent(typeof(Slider))]
    [System.Serializable]
    public class ResponsiveValueSlider : ResponsiveValueSliderBase<float>
    {
        protected override void OnSliderValueChanged(float value)
        {
            // Skips when unbound or when both sides already hold the same value, which ends the
            // loop of each update triggering the other.
            if (ResponsiveValue == null || IsSliderValueAndResponsiveValueSame())
            {
                return;
            }

            ResponsiveValue.Value = value;
        }

        protected override void OnValueChanged(float value) 
        {
            if (IsSliderValueAndResponsiveValueSame())
            {
                return;
            }

            Slider.value = value;
        }

        protected bool IsSliderValueAndResponsiveValueSame()
        {
            return ResponsiveValue == null ? false : Slider.value == ResponsiveValue.Value;
        }
    }
}
