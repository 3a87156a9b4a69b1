using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Horror.Ads
{
	[Serializable]
	public static class AdvertisementManager
	{
		public static bool VideoIsReady() => Advertisement.IsReady();

		public static bool VideoIsReady(string placementId) => Advertisement.IsReady(placementId);

		public static void ShowVideo(string placementId) => Advertisement.Show(placementId);

		public static void ShowVideo(string placementId, Action<AdvertisementShowResult> callback)
		{
			Advertisement.Show(placementId, new ShowOptions { resultCallback = result => callback(Enum.Parse<AdvertisementShowResult>(result.ToString())) });
		}

		static AdvertisementManager()
		{
			InitializeAdvertisement();
		}

		private static void InitializeAdvertisement()
		{
			if (Advertisement.isSupported && !Advertisement.isInitialized)
			{
				string gameId = "0";
#if UNITY_IOS
				gameId = "YOUR_IOS_GAME_ID";
#elif UNITY_ANDROID
				gameId = "YOUR_ANDROID_GAME_ID";
#endif
				Advertisement.Initialize(gameId);
			}
			else
			{
				Debug.LogWarning("Advertisement not available");
			}
		}
	}
}
