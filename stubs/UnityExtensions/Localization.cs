// Stand-in for UnityExtensions.Localization (library not served anywhere): string tables per language read from Resources/Localization/<Language>.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace UnityExtensions.Localization
{
    public class LocalizationProvider
    {
        private readonly Dictionary<string, string> m_Table;

        public LocalizationProvider(SystemLanguage language, Dictionary<string, string> table)
        {
            Language = language;
            m_Table = table;
        }

        public SystemLanguage Language { get; }

        // The key itself when the table has no text for it.
        public string GetValue(string key)
        {
            return key != null && m_Table.TryGetValue(key, out string value) ? value : key;
        }
    }

    public static class LocalizationManager
    {
        private static LocalizationProvider s_Provider;

        static LocalizationManager()
        {
            EngineLoop.OnReset += () =>
            {
                s_Provider = null;
                LocalizationChanged = null;
            };
        }

        public static event Action LocalizationChanged;

        // English until a language is set.
        public static LocalizationProvider LocalizationProvider => s_Provider ??= Load(SystemLanguage.English);

        public static SystemLanguage CurrentLanguage => LocalizationProvider.Language;

        // A language without a table falls back to English.
        public static void SetLocalization(SystemLanguage language)
        {
            s_Provider = Load(language);
            LocalizationChanged?.Invoke();
        }

        private static LocalizationProvider Load(SystemLanguage language)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", language + ".json");
            if (!File.Exists(path))
            {
                if (language != SystemLanguage.English)
                {
                    Debug.LogWarning($"No localization for {language}, using English");
                    return Load(SystemLanguage.English);
                }

                Debug.LogWarning("Localization table not found: " + path);
                return new LocalizationProvider(language, new Dictionary<string, string>());
            }

            return new LocalizationProvider(language, JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)));
        }
    }

    // Base of components showing the text of localizationKey; refreshed on enable and on a language change.
    public abstract class LocalizerBehaviour : MonoBehaviour
    {
        [SerializeField]
        public string localizationKey;

        public void UpdateText()
        {
            OnTextChanged(LocalizationManager.LocalizationProvider.GetValue(localizationKey));
        }

        protected abstract void OnTextChanged(string localizedText);

        protected virtual void OnEnable()
        {
            LocalizationManager.LocalizationChanged += UpdateText;
            UpdateText();
        }

        protected virtual void OnDisable()
        {
            LocalizationManager.LocalizationChanged -= UpdateText;
        }
    }
}
