/*
 * Writes the localized text supplied by LocalizerBehaviour into the TMP_Text on the same object,
 * which RequireComponent guarantees; m_Text is passed by reference to ResolveComponent.
 */
using System;
using UnityEngine;

using TMPro;

using UnityExtensions.Localization;

namespace Horror
{
    /// Компонент выводит локализованный текст в компонент <see cref="TMP_Text"/>
    [RequireComponent(typeof(TMP_Text))]
    [Serializable]
    public class TMPLocalizer : LocalizerBehaviour 
    {
        private TMP_Text m_Text;
        public TMP_Text Text => this.ResolveComponent(ref m_Text);
        
        protected override void OnTextChanged(string localizedText)
        {
            Text.text = localizedText;
        }
    }
}
