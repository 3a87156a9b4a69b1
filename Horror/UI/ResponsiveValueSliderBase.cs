using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Horror.UI
{
	/// <summary>
	/// Base for a slider bound to a ResponsiveValue; subclasses convert between the slider's float
	/// and the value type.
	/// </summary>
	[Serializable]
	[RequireComponent(typeof(Slider))]
	public abstract class ResponsiveValueSliderBase<T> : MonoBehaviour
		where T : struct
	{
		private Slider m_Slider;

		private ResponsiveValue<T> m_Value;



		public Slider Slider
		{
			get
			{
				if (m_Slider == null)
				{
					m_Slider = GetComponent<Slider>();
				}
				return m_Slider;
			}
		}

		public ResponsiveValue<T> ResponsiveValue
		{
			get => m_Value;
			// Old listeners are removed and the new value stored before it is pushed, so a replaced
			// value no longer drives this slider nor takes its number; assigning the same value twice
			// never stacks listeners.
			set
			{
				RemoveValueEventListeners(m_Value);
				m_Value = value;
				if (value != null)
				{
					AddValueEventListeners(value);
					// Pushes the current value to the slider right away instead of waiting for the
					// first change event.
					OnValueChanged(value.Value);
				}
			}
		}



		protected virtual void Awake()
		{
			Slider.onValueChanged.AddListener(OnSliderValueChanged);
		}

		/// <summary>
		/// Only the value's listener is removed here; the slider listener dies with this component.
		/// </summary>
		protected virtual void OnDestroy()
		{
			RemoveValueEventListeners(ResponsiveValue);
		}



		private void RemoveValueEventListeners(ResponsiveValue<T> value)
		{
			if (value == null) return;
			value.OnValueChange.RemoveListener(OnValueChanged);
		}

		private void AddValueEventListeners(ResponsiveValue<T> value)
		{
			if (value == null) return;
			value.OnValueChange.AddListener(OnValueChanged);
		}

		protected abstract void OnValueChanged(T value);

		protected abstract void OnSliderValueChanged(float value);
	}
}
