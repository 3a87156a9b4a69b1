using UnityEngine;

namespace Horror.InputManagement
{
    [System.Serializable]
    public abstract class BaseInputHandler : MonoBehaviour
    {
        public abstract Vector2 Axis { get; }
        public GenericUnityEvent<bool> ActiveChanged { get; } = new GenericUnityEvent<bool>();
        
        [SerializeField] private bool m_IsInputActive = true;

        /// <summary>
        /// Indicates whether player input is active. Inactive input sets zero values to the parameters
        /// </summary>
        public bool IsInputActive
        {
            // Input also counts as inactive whenever the component or its GameObject is disabled,
            // whatever the flag says.
            get => m_IsInputActive && isActiveAndEnabled;
            set
            {
                m_IsInputActive = value;
                // Fires on every assignment, even when the value does not change.
                ActiveChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Exact comparison, so any axis value other than zero counts as triggered.
        /// </summary>
        public bool IsAxisTriggered => Axis.magnitude != 0;
        
        protected T ValidateValueByActiveState<T>(T value)
        {
            return ValidateValueByActiveState(value, default);
        }

        /// <summary>
        /// Method validates the value by the current state of the input parameter.
        /// </summary>
        /// <typeparam name="T">Type of value</typeparam>
        /// <param name="value">Returned value while input is active.</param>
        /// <param name="zero">Zero of inputted type.</param>
        protected T ValidateValueByActiveState<T>(T value, T zero)
        {
            return IsInputActive ? value : zero;
        }

        protected float ValidateValueByActiveState(float value)
        {
            return ValidateValueByActiveState(value, 0.0f);
        }
    }
}
