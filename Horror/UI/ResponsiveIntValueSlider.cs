/*
 * Two-way binding between a Slider and an integer ResponsiveValue: slider moves are rounded into
 * the value, and value changes move the slider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Horror.UI
{
    [RequireComponent(typeof(Slider))]
    [System.Serializable]
    public class ResponsiveIntValueSlider : ResponsiveValueSliderBase<int>
    {
        protected override void OnSliderValueChanged(float value)
        {
            // The equality check stops the echo, because setting the value moves the slider, whose
            // callback then finds both sides equal and returns.
            if (ResponsiveValue == null || IsSliderValueAndResponsiveValueSame())
            {
                return;
            }

            // Rounds to the nearest integer, so a slider at 2.6 stores 3.
            ResponsiveValue.Value = Mathf.RoundToInt(value);
        }

        protected override void OnValueChanged(int value) 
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
