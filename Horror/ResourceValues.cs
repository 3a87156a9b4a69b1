/*
 * Central string constants: resource paths for prefabs to load, purchase product ids,
 * advertisement ids, scene names, the store entry and the loading screen path.
 */
namespace Horror
{
	public static class ResourceValues
	{
		public const string GameInitializerResourcePath = "GameInitializer";
		public const string AudioManagerResourcePath = "AudioManager";

		public static class Billing
		{
			/// <summary>
			/// These billing ids are static fields rather than constants, so they can be reassigned
			/// at runtime. DisableAdvertisementId is the product that AdvertisementScreen looks up.
			/// </summary>
			public static string DisableAdvertisementId = "ad_disable";
			public static string UnlockAllId = "unlock_all";
		}

		public static class Advertisement
		{
			public const string IosId = "YOUR_IOS_GAME_ID";
			public const string AndroidId = "YOUR_ANDROID_GAME_ID";
			public const string RewardedVideoId = "rewardedVideo";
			public const string VideoId = "video";
		}

		public static class Scenes
		{
			public const string TutorialScene = "scn_Tutorial";
			public const string GameScene = "scn_House";
			public const string MenuScene = "scn_Menu";
			public const string GameEndScene = "scn_GameEnded";
		}

		public static class Stores
		{
			public const string GooglePlayUrl = "https://play.google.com/store/apps/details?id=telnetro.silentum_overture";
		}

		public static class UI
        {
            public const string LoadingScreenResourcePath = "UI/LoadingUI";
        }
	}
}
