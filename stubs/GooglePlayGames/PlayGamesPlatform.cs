// Stand-in for Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): Activate installs it as Social.Active.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>
    /// Inherits the in-memory Local platform, so sign-in always succeeds here, unlike the plugin,
    /// which signs in through Google Play Games.
    /// </summary>
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform s_Instance;

        static PlayGamesPlatform()
        {
            EngineLoop.OnReset += () => s_Instance = null;
        }

        /// <summary>
        /// The configuration is ignored here; the plugin keeps it for its client.
        /// </summary>
        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance => s_Instance ??= new PlayGamesPlatform(new PlayGamesClientConfiguration());

        protected override string PlatformName => "PlayGames";

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (s_Instance == null)
            {
                s_Instance = new PlayGamesPlatform(configuration);
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGames: platform activated");
            }

            return Instance;
        }
    }
}
