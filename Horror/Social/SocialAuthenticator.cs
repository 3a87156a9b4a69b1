/*
 * Starts social sign-in when the scene starts and offers actions that open the platform's
 * achievements and leaderboard screens.
 */
using UnityEngine;

namespace Horror.Social
{
    [System.Serializable]
    public class SocialAuthenticator : MonoBehaviour
    {
        void Start()
        {
            GameVars.SocialManager.Authenticate();
        }

        public void ShowAchievementsUI()
        {
            UnityEngine.Social.ShowAchievementsUI();
        }

        public void ShowLeaderboardsUI()
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
    }
}
