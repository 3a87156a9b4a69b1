/*
 * Runs the game-over screen: showing it pauses time and switches audio to menu mode, and hiding it
 * restores both. The player may restart, return to the menu, or watch a rewarded video to
 * continue. Each successful video counts one retry, and the retry button is hidden once the count
 * reaches retryMax.
 */
using Horror.Actors;
using Horror.Ads;
using Horror.Audio;
using Horror.Gameplay;
using System;
using UnityEngine;

namespace Horror.Screens
{
    [Serializable]
    public class GameoverScreenManager : ScreenActivity
    {
        #region Fields

        [SerializeField]
        RectTransform retryButton;

        /// <summary>
        /// Counts continues granted by finished or skipped videos; nothing here resets it, so it
        /// lasts as long as this component does.
        /// </summary>
        int m_RetryCounter;

        [SerializeField]
        public int retryMax = 1;

        #endregion

        #region Properties

        /// <summary>
        /// With the default retryMax of 1, a counter of 0 gives true; after one successful video
        /// the counter is 1 and no retry is allowed.
        /// </summary>
        public bool CanRetry { get => m_RetryCounter < retryMax; }

        protected virtual void Start()
        {
            UpdateRetryButton();
        }

        #endregion

        #region Activities

        public override void Hide()
        {
            base.Hide();

            Time.timeScale = 1f;

            AudioManager.Instance.SelectMode(AudioMode.Game);
        }

        public override void Show()
        {
            base.Show();

            Time.timeScale = 0f;

            AudioManager.Instance.SelectMode(AudioMode.Menu);
        }

        #endregion

        #region Actions


        public void RestartGame()
        {
            // Hiding first sets timeScale back to 1 before the new scene loads.
            Hide();

            SceneManager.LoadGameScene();
        }

        public void GoToMainMenu()
        {
            Hide();

            SceneManager.LoadMenuScene();
        }

        public void LaunchBonusGame()
        {
            Debug.Log("show ads here");

            LaunchBonusGameImmediate();
        }

        void OnRetry()
        {
            m_RetryCounter++;

            UpdateRetryButton();
        }

        #endregion

        #region Helpers

        void UpdateRetryButton()
        {
            retryButton.gameObject.SetActive(CanRetry);
        }

        void LaunchBonusGameImmediate()
        {
            AdvertisementManager.ShowVideo("rewardedVideo", (result) =>
            {
                // Skipped counts as success too, so only the other results leave the screen open
                // and use no retry.
                var success = result == AdvertisementShowResult.Finished || result == AdvertisementShowResult.Skipped;

                if (success)
                {

                    // The counter is bumped and the button updated before the game continues. Hide
                    // runs last, so time and game audio resume after the extra HP is granted.
                    OnRetry();

                    GameplayManager.Instance.ContinueGameWithAdditionalHP();

                    Hide();
                }
            });
        }

        #endregion
    }
}
