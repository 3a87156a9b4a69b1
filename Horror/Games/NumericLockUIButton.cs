/*
 * One digit wheel of a numeric lock. It holds a value from 0 to 9, shows it in a text field and
 * raises an event on every change; stepping past either end wraps around.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace Horror.Games
{
    [System.Serializable, DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public class NumericLockUIButton : MonoBehaviour
    {
        [SerializeField] private TMP_Text m_Text;
        [SerializeField] private int m_Value = 0;
        [SerializeField] private ValueChangedEvent m_OnValueChangedEvent = new ValueChangedEvent();

        /// <summary>
        /// The setter clamps to 0..9 and then always notifies, even when the value is unchanged;
        /// setting 12 stores 9.
        /// </summary>
        public int Value { get => m_Value; set => OnValueChanged(m_Value = Mathf.Clamp(value, 0, 9)); }

        public ValueChangedEvent OnValueChangedEvent => m_OnValueChangedEvent;


        public void MoveNumber(bool moveUp)
        {
            // Wrapping happens before the setter clamps: 9 stepped up gives 10, which HandleValue
            // turns into 0, and 0 stepped down gives -1, which becomes 9.
            Value = HandleValue(Value + (moveUp ? 1 : -1));
        }

        protected virtual void Start()
        {
            Redraw();
        }

        protected virtual void OnValueChanged(int value)
        {
            // Listeners run before the text is redrawn, and they already see the updated Value.
            OnValueChangedEvent.Invoke(value);
            Redraw();
        }

        protected virtual void Redraw()
        {
            m_Text.text = Value.ToString();
        }

        protected int HandleValue(int value)
        {
            if (value < 0)
            {
                value = 9;
            }
            else if (value > 9)
            {
                value = 0;
            }

            return value;
        }

        [System.Serializable]
        public class ValueChangedEvent : UnityEvent<int> { }
    }

}
