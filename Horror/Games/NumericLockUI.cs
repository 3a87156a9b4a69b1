/*
 * Builds one digit button for each digit of the lock's password. Whenever any button changes, it
 * joins the digits of all buttons in order into a number and tries that number on the lock.
 * Rebuild removes the existing buttons and their listeners before creating new ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Horror.Games
{
    [System.Serializable, DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public class NumericLockUI : MonoBehaviour
    {
        [SerializeField] private NumericLock m_Lock;
        [SerializeField] public NumericLockUIButton buttonPrefab;
        [SerializeField] public RectTransform content;
        /// <summary>
        /// CheckPassword reads digits in the order of this list, which is the order the buttons
        /// were instantiated under content.
        /// </summary>
        private List<NumericLockUIButton> m_Buttons = new List<NumericLockUIButton>();
        private StringBuilder m_StringBuilder = new StringBuilder();


        public NumericLock Lock => m_Lock;

        protected void Start()
        {
            Rebuild();
        }

        protected void Rebuild()
        {
            RemoveAllButtons();
            BuildButtons(GetNumberLength(Lock.Password));
        }

        private void CheckPassword()
        {
            var value = 0;

            // Digits are joined as text and then parsed, so leading zeros are dropped: buttons 0,
            // 4, 2 give "042", which parses as 42 and unlocks a lock whose password is 42.
            m_StringBuilder.Clear();
            foreach (var item in m_Buttons)
            {
                m_StringBuilder.Append(item.Value);
            }

            // Parsing fails when there are no buttons or the digits exceed Int32, for example ten
            // buttons reading above 2147483647; in that case no unlock attempt is made.
            if (Int32.TryParse(m_StringBuilder.ToString(), out value))
            {
                Lock.UnlockByPassword(value);
            }
        }

        private void BuildButtons(int count)
        {
            while (count > 0)
            {
                count--;

                var item = UnityEngine.Object.Instantiate(buttonPrefab, content, false);
                // Activates the copy, so the prefab itself can be kept inactive.
                item.gameObject.SetActive(true);
                this.RegisterButtonEvent(item);
                this.m_Buttons.Add(item);
            }
        }

        private void RemoveAllButtons()
        {
            foreach (var item in m_Buttons)
            {
                if (item == null)
                {
                    continue;
                }

                this.UnregisterButtonEvent(item);
                UnityEngine.Object.Destroy(item.gameObject);
            }

            // Destroy is deferred to the end of the frame, but the list is cleared at once, so new
            // buttons never mix with old ones.
            m_Buttons.Clear();
        }

        private int GetNumberLength(int value)
        {
            if (value == 0)
            {
                return 1;
            }

            if (value < 0)
            {
                value = -value;
            }

            // Digit count from floor(log10) + 1: 7 gives 1, 1234 gives 4 and -56 gives 2; zero is
            // handled first because log10(0) is negative infinity.
            return (int)Math.Floor(Math.Log10(value)) + 1;
        }

        private void RegisterButtonEvent(NumericLockUIButton button)
        {
            if (button == null)
            {
                return;
            }

            button.OnValueChangedEvent.AddListener(this.OnButtonValueChanged);
        }

        private void UnregisterButtonEvent(NumericLockUIButton button)
        {
            if (button == null)
            {
                return;
            }

            button.OnValueChangedEvent.RemoveListener(this.OnButtonValueChanged);
        }

        /// <summary>
        /// The new digit itself is ignored; every change rereads all buttons.
        /// </summary>
        private void OnButtonValueChanged(int value)
        {
            CheckPassword();
        }
    }
}
