/*
 * Switches the main menu between sub-screens keyed by MenuScreenId, showing one and hiding all
 * others. On Start it selects the configured start screen and puts audio in menu mode.
 */
using Horror.Activities;
using Horror.Audio;
using System;
using System.Linq;
using UnityEngine;

namespace Horror.Screens
{
    [Serializable]
    public sealed class MenuScreenManager : MonoBehaviour
    {
        [SerializeField] MenuScreenId m_StartScreen;
        [SerializeField] ScreenData[] m_Screens;

        public ScreenData[] Screens => m_Screens;

        void Start()
        {
            SelectScreen(m_StartScreen);

            AudioManager.Instance.SelectMode(AudioMode.Menu);
        }

        public void SelectScreen(MenuScreenId screenId)
        {
            // An unknown id yields a default ScreenData with a null activity, which is reported as
            // an exception before anything is hidden.
            var screen = Screens.FirstOrDefault(sc => sc.screenId == screenId);

            if (screen.activity == null)
                throw new NullReferenceException($"Activity with screen id '{screenId}' not defined");

            foreach (var sc in Screens)
            {
                // Every entry sharing the chosen id is skipped, so among duplicates only the first
                // is shown and the rest are left as they are.
                if (sc.screenId == screenId)
                    continue;

                sc.activity.Hide();
            }

            screen.activity.Show();
        }

        #region Inner types

        [Serializable]
        public struct ScreenData
        {
            [SerializeField]
            public MenuScreenId screenId;

            [SerializeField]
            public ActivityBase activity;
        }

        #endregion
    }
}
