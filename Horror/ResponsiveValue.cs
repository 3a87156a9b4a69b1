using UnityEngine.Events;

namespace Horror
{
    public class ResponsiveValue<T>
    {
        private T m_Value;

        public ResponsiveValue(T initial)
        {
            m_Value = initial;
        }

        public UnityEvent<T> OnValueChange { get; } = new GenericUnityEvent<T>();

        public T Value
        {
            get => m_Value;
            // Every assignment notifies, also of an equal value: GameSettings re-assigns VSync to
            // re-apply it.
            set
            {
                m_Value = value;
                OnValueChange.Invoke(m_Value);
            }
        }
    }
}
