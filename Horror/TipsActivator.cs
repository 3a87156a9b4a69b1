/*
 * Shows or hides its GameObject to follow the account's TipsEnabled setting, which every instance
 * reads through one cached static reference.
 */
using UnityEngine;

namespace Horror
{
    public class TipsActivator : MonoBehaviour
    {
        private static ResponsiveValue<bool> _value;

        public static ResponsiveValue<bool> Value
        {
            get
            {
                if (_value == null)
                {
                    _value = GameVars.UserAccount.TipsEnabled;
                }

                return _value;
            }
        }

        public void Start()
        {
            Value.OnValueChange.AddListener(OnTipsEnableChanged);
            OnTipsEnableChanged(Value.Value);
        }

        private void OnDestroy()
        {
            Value.OnValueChange.RemoveListener(OnTipsEnableChanged);
        }

        private void OnTipsEnableChanged(bool value) 
        {
            // Deactivating does not call OnDestroy, so the listener stays registered and
            // re-enables the object when tips are switched back on.
            gameObject.SetActive(value);
        }
    }
}
