/*
 * Runs the pause menu as a set of sub-screens keyed by InGameMenuScreenId. Showing it pauses time,
 * switches audio to menu mode and activates one sub-screen. Hiding it restores time and game audio
 * and hides the active sub-screen. ActiveScreen and PreviousScreen keep one step of history, so a
 * rollback returns to the last screen and a second rollback swaps back again. Leaving settings
 * this way also saves the user account.
 */
using Horror.Activities;
using Horror.Actors;
using Horror.Audio;
using System;
using System.Linq;
using UnityEngine;

namespace Horror.Screens
{
    [Serializable]
    public class InGameMenuManager : ScreenActivity
    {
        #region Fields

        [SerializeField] InGameMenuScreenId m_StartScreen;
        [SerializeField] ScreenData[] m_Screens;

        #endregion

        #region Properties

        public ScreenData[] Screens => m_Screens;
        /// <summary>
        /// A default ScreenData with a null activity stands for no screen, so helpers test activity
        /// for null rather than the struct.
        /// </summary>
        public ScreenData ActiveScreen { get; private set; }
        public ScreenData PreviousScreen { get; private set; }

        #endregion

        #region Life cycle

        protected virtual void Awake()
        {
            // Every configured sub-screen starts hidden, so only the one chosen by Show becomes
            // visible.
            HideAllScreens();
        }

        #endregion

        #region Activities

        public override void Hide()
        {
            base.Hide();

            Time.timeScale = 1f;

            HideActiveScreen();

            AudioManager.Instance.SelectMode(AudioMode.Game);

            // The cursor is hidden again only when the actor is not frozen; otherwise it stays
            // visible.
            if (!ActorMotor.Instance.IsFreezed)
                Cursor.visible = false;
        }

        public override void Show()
        {
            Cursor.visible = true;

            Show(m_StartScreen);
        }

        public virtual void Show(InGameMenuScreenId screenId)
        {
            base.Show();

            Time.timeScale = 0f;

            gameObject.SetActive(true);

            ActivateScreen(screenId, true);

            AudioManager.Instance.SelectMode(AudioMode.Menu);
        }

        #endregion

        #region Actions

        public void ShowSettingsScreen()
        {
            Show(InGameMenuScreenId.Settings);
        }

        public void ShowMainScreen()
        {
            Show(InGameMenuScreenId.Main);
        }

        public void RollbackFromSettingsScreen()
        {
            // Does nothing unless settings is the active screen, so the account is saved only when
            // leaving settings.
            if (ActiveScreen.screenId != InGameMenuScreenId.Settings)
                return;

            RollbackToPreviousScreen();

            GameVars.UserAccount.Save();
        }

        public void RollbackToPreviousScreen()
        {
            if (PreviousScreen.activity == null)
                return;

            ActivateScreen(PreviousScreen.screenId, true);
        }

        public void ExitToMainMenu()
        {
            // Time is unpaused directly here because the menu is not hidden before the scene
            // change.
            Time.timeScale = 1f;

            SceneManager.LoadMenuScene();
        }

        #endregion

        #region Helpers

        protected void ActivateScreen(InGameMenuScreenId screenId, bool hidePreviousScreen = false)
        {
            // FirstOrDefault on a struct array returns a default ScreenData when no id matches,
            // and its null activity triggers the exception below. With duplicate ids, the first
            // entry wins.
            var nextScreen = Screens.FirstOrDefault(sc => sc.screenId == screenId);

            if (nextScreen.activity == null)
                throw new NullReferenceException($"Activity with screen id '{screenId}' not defined");

            if (hidePreviousScreen)
                HideActiveScreen();

            // Example: with Main active, activating Settings makes Previous Main and Active
            // Settings; a rollback then makes Previous Settings and Active Main.
            PreviousScreen = ActiveScreen;
            ActiveScreen = nextScreen;

            nextScreen.activity.Show();
        }

        void HideActiveScreen()
        {
            if (ActiveScreen.activity == null)
                return;

            ActiveScreen.activity.Hide();
        }

        void HideAllScreens()
        {
            foreach (var screen in Screens)
            {
                if (screen.activity == null)
                    continue;

                screen.activity.Hide();
            }
        }
        #endregion

        #region Inner classes

        [Serializable]
        public struct ScreenData
        {
            #region Fields

            [SerializeField] public InGameMenuScreenId screenId;
            [SerializeField] public ActivityBase activity;

            #endregion
        }

        #endregion
    }
}
