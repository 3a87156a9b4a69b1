/*
 * Binds a Slider to an integer quality-level ResponsiveValue and draws that level's
 * QualitySettings name. QualitySettingsSlider limits the slider to whole numbers up to the last
 * quality index and syncs both ways. QualitySettingsSliderValueDrawer maps the slider position to
 * a level name and inserts it into template.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
    [Serializable]
    public class QualitySettingsSlider : ResponsiveValueSliderBase<int>
    {
        protected override void Awake()
        {
            base.Awake();

            // настраиваем ползунок так, чтобы его крайние значения
            // соответствовали количеству уровней QualitySettings
            Slider.maxValue = QualitySettings.names.Length - 1;
            Slider.wholeNumbers = true;
        }

        protected override void OnSliderValueChanged(float value)
        {
            if (ResponsiveValue == null || IsSliderValueAndResponsiveValueSame())
            {
                return;
            }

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
            // The slider position is rounded before comparing, so it is matched against the
            // integer level as a whole number.
            return ResponsiveValue == null ? false : Mathf.RoundToInt(Slider.value) == ResponsiveValue.Value;
        }
    }

    [Serializable]
    public class QualitySettingsSliderValueDrawer : SliderValueDrawerBase 
    {
        [SerializeField] public string template;

        public static int QualitySettingsCount => QualitySettings.names.Length;

        protected override void OnValueChanged(float value) 
        {
            // читаем значение слайдера
            int sliderValue = Mathf.RoundToInt(Slider.value);
            // обрезаем его по диапазону
            sliderValue = Mathf.Clamp(sliderValue, 0, QualitySettingsCount - 1);

            // берем строку уровня с таким номером
            string qualityName = QualitySettings.names[sliderValue];

            // рисуем

            try 
            {
                // If template is malformed or null, only the level name is shown.
                Text.text = string.Format(template, qualityName);
            }
            catch (Exception) 
            {
                Text.text = qualityName;
            }
        }
    }
}
