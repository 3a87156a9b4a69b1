/*
 * Writes a slider's value into the text as a percentage of its maximum, optionally rounded.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class PercentageSliderValueDrawer : SliderValueDrawerBase
	{
		[SerializeField] public string template;
		[SerializeField] public bool roundValue;



		protected override void OnValueChanged(float value)
		{
			// The argument is replaced by the slider's own value, so 0.5 of a maximum of 2 becomes
			// 25. A template that fails to format falls back to the plain number.
			value = Slider.value / Slider.maxValue * 100f;

			if(roundValue)
			{
				value = Mathf.Round(value);
			}

			try
			{
				Text.text = string.Format(template, value);
			}
			catch (Exception)
			{
				Text.text = value.ToString();
			}
		}
	}
}
