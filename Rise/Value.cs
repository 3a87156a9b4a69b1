/*
 * Wraps a serialized value so that every assignment through the value property raises
 * OnValueChangedEvent with the new value, even when it equals the old one; reading also works by
 * implicit conversion to T.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Rise
{
    /// <summary>
    /// Represents a re-assignable reference type.
    /// Used for ScriptableObject values.
    /// </summary>
    /// <typeparam name="T">The reference type.</typeparam>
    [System.Serializable]
    public class Value<T>
    {
        [SerializeField] private T m_Value = default;

        public T value
        {
            get => m_Value;
            set
            {
                m_Value = value;
                // An override of OnValueChanged fires the event only if it calls the base method.
                OnValueChanged(value);
            }
        }

        public ValueChangedEvent OnValueChangedEvent { get; } = new ValueChangedEvent();

        public Value() { }
        public Value(T value)
        {
            // Goes through the setter, so the event fires here, though it has no listeners yet.
            this.value = value;
        }

        public static implicit operator T(Value<T> instance)
        {
            return instance.value;
        }

        protected virtual void OnValueChanged(T value)
        {
            OnValueChangedEvent.Invoke(value);
        }

        [System.Serializable]
        public class ValueChangedEvent : UnityEvent<T> { }
    }
}
