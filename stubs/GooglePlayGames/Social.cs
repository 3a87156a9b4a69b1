// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity's social API): an in-memory platform whose local user signs in at once.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_Active;

        // Stand-in only, for tests: achievement progress reported by signed-in users, by achievement id.
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        // Stand-in only, for tests: the platform UIs opened ("achievements", "leaderboard"), in order.
        public static readonly List<string> ShownUI = new List<string>();

        static Social()
        {
            EngineLoop.OnReset += () =>
            {
                s_Active = null;
                ReportedProgress.Clear();
                ShownUI.Clear();
            };
        }

        public static ISocialPlatform Active
        {
            get => s_Active ??= new Local();
            set => s_Active = value;
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static IAchievement CreateAchievement()
        {
            return Active.CreateAchievement();
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Declares no members here, unlike Unity's IUserProfile, which has userName, id, isFriend,
    /// state and image.
    /// </summary>
    public interface IUserProfile
    {
    }

    /// <summary>
    /// Unity's ILocalUser also has an Authenticate overload that takes only an Action&lt;bool&gt;,
    /// as well as friends, LoadFriends and underage.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        void ReportProgress(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
    }

    /// <summary>
    /// Declares only the calls the game uses. Unity's ISocialPlatform also has authentication,
    /// score, user and achievement-loading members.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        IAchievement CreateAchievement();
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform
    {
        private readonly LocalUser m_LocalUser = new LocalUser();

        protected virtual string PlatformName => "Local";

        public ILocalUser localUser => m_LocalUser;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!m_LocalUser.authenticated)
            {
                Debug.LogWarning($"{PlatformName}: achievement '{achievementID}' not reported, user not signed in");
                callback?.Invoke(false);
                return;
            }

            Social.ReportedProgress[achievementID] = progress;
            Debug.Log($"{PlatformName}: achievement '{achievementID}' progress {progress}");
            callback?.Invoke(true);
        }

        public IAchievement CreateAchievement()
        {
            return new Achievement();
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        public void ShowAchievementsUI()
        {
            Social.ShownUI.Add("achievements");
            Debug.Log($"{PlatformName}: achievements UI shown");
        }

        public void ShowLeaderboardUI()
        {
            Social.ShownUI.Add("leaderboard");
            Debug.Log($"{PlatformName}: leaderboard UI shown");
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public string userName { get; } = "Player";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            callback?.Invoke(true, "Authenticated as " + userName);
        }
    }

    public class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }

        public void ReportProgress(Action<bool> callback)
        {
            Social.ReportProgress(id, percentCompleted, callback);
        }
    }

    public class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
    }
}
