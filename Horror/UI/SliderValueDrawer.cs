/*
 * Formats a slider value as text, optionally rounded to roundNumbers decimals, and inserts it into
 * template, always with a dot as the decimal separator.
 */
using System;
using System.Globalization;

using UnityEngine;

namespace Horror.UI
{
    [Serializable]
    public class SliderValueDrawer : SliderValueDrawerBase 
    {
        [SerializeField] public string template;
        [SerializeField] public bool roundValue;
        [SerializeField] public int roundNumbers;

        private static CultureInfo m_CultureInfo;

        static SliderValueDrawer()
        {
            m_CultureInfo = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            m_CultureInfo.NumberFormat.NumberDecimalSeparator = ".";
        }

        protected override void OnValueChanged(float value) 
        {
            // With roundValue set and roundNumbers 1, 0.73 becomes "0.7"; otherwise the general
            // format is used.
            string formatted = value.ToString(roundValue ? $"n{roundNumbers}" : string.Empty, m_CultureInfo);

            try 
            {
                // A template such as "{0}%" gives "0.7%"; a malformed or null template throws and
                // the plain number is shown.
                Text.text = string.Format(template, formatted);
            }
            catch (Exception) 
            {
                Text.text = formatted;
            }
        }
    }
}
