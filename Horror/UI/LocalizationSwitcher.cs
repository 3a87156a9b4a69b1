/*
 * Switches the localization language, either to any SystemLanguage or through parameterless
 * shortcuts for Russian and English.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class LocalizationSwitcher : MonoBehaviour
	{
		public void SetLocalizationLanguage(SystemLanguage language)
		{
            UnityExtensions.Localization.LocalizationManager.SetLocalization(language);
        }

        public void SetLocalizationLanguageRU()
        {
            SetLocalizationLanguage(SystemLanguage.Russian);
        }

        public void SetLocalizationLanguageEN()
        {
            SetLocalizationLanguage(SystemLanguage.English);
        }
    }
}
