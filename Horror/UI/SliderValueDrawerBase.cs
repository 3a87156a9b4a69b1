/*
 * Base for components that render a slider's value as text. The slider is looked up lazily on the
 * same GameObject, and from Awake on its change event calls OnValueChanged. Start pushes the
 * initial value once so the text is correct before any change.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	[RequireComponent(typeof(Slider))]
	public abstract class SliderValueDrawerBase : MonoBehaviour
	{
		[SerializeField]
		private TMP_Text m_Text;

		private Slider m_Slider;



		public TMP_Text Text => m_Text;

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



		protected virtual void Awake()
		{
			Slider.onValueChanged.AddListener(OnValueChanged);
		}
		protected virtual void Start()
		{
			OnValueChanged(Slider.value);
		}
		protected virtual void OnDestroy()
		{
			if (Slider != null)
			{
				Slider.onValueChanged.RemoveListener(OnValueChanged);
			}
		}



		protected abstract void OnValueChanged(float value);
	}
}
