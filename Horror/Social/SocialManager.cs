/*
 * Holds the achievement and leaderboard collections and handles sign-in through Unity's Social
 * API.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Social
{
    public class SocialManager
    {
        public readonly AchievementCollection Achievements;
        public readonly LeaderboardCollection Leaderboards;

        public readonly UnityEvent OnAuthenticationStatusChanged = new UnityEvent();

        #region Constructor

        public SocialManager()
        {
            Achievements = new AchievementCollection();
            Leaderboards = new LeaderboardCollection();
        }

        #endregion

        #region Actions

        public void Authenticate()
        {
            // An already signed-in user returns here without the event being invoked.
            if (UnityEngine.Social.localUser.authenticated)
            {
                Debug.LogFormat("USER ALREADY AUTHENTICATED");
                return;
            }

            UnityEngine.Social.localUser.Authenticate((bool success, string message) =>
            {
                Debug.LogFormat("AUTH MESSAGE: {0} IS AUTHORIZED: {1}", message, success);

                // Raised after every sign-in attempt, success or failure, so listeners must read
                // localUser.authenticated themselves.
                OnAuthenticationStatusChanged.Invoke();
            });
        }
        #endregion
    }
}
