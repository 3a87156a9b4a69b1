/*
 * Labels the VSync slider: the rounded position, clamped to 0..MaxValue, becomes OFF or ON with
 * its count and is inserted into template.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
    [Serializable]
    public class VSyncSliderValueDrawer : SliderValueDrawerBase 
    {
        [SerializeField] public string template;

        public const int MaxValue = 2;

        protected override void OnValueChanged(float value) 
        {
            // читаем значение слайдера
            int sliderValue = Mathf.RoundToInt(Slider.value);
            // обрезаем его по диапазону
            sliderValue = Mathf.Clamp(sliderValue, 0, MaxValue);

            // 0 shows "OFF", 1 shows "ON 1" and 2 shows "ON 2"; a slider at 3 is first clamped to
            // 2.
            string adoptedValue = sliderValue == 0 ? "OFF" : $"ON {sliderValue}";

            // рисуем
            try 
            {
                Text.text = string.Format(template, adoptedValue);
            }
            catch (Exception) 
            {
                Text.text = adoptedValue;
            }
        }
    }
}
