/*
 * Shows a "video" ad when the health of the actor in ActorMotor.Instance decreases. It skips the
 * ad if ads are disabled or showFrequence seconds have not passed since the last launch. The
 * cooldown also starts in Start, so no ad appears earlier than that.
 */
using Horror;
using Horror.Actors;
using Horror.Settings;
using Horror.Traits;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Timeline;

namespace Horror.Ads
{
	[Serializable]
	public class AdvertisementLauncher : MonoBehaviour
	{
		[SerializeField]
		public float showFrequence;

		private ActorMotor m_Actor;
		private IHealth Health => m_Actor == null ? null : m_Actor.ActorComponents.Health;
		private TimeSpan m_LastLaunchedVideoTime;
		private TimeSpan m_NextLaunchVideoTime;

		public bool IsReadyToShow
		{
			get
			{
				DateTime now = DateTime.Now;
				// Also ready when the clock reads earlier than the last launch, e.g. after the
				// system time has been set back.
				return now.Ticks < m_LastLaunchedVideoTime.Ticks || now.Ticks >= m_NextLaunchVideoTime.Ticks;
			}
		}

		private void Start()
		{
			m_Actor = ActorMotor.Instance;
			Health.OnUpdate += OnHealthUpdate;
			UpdateLauncherTimeAtNow();
		}

		private void OnDestroy()
		{
			var health = Health;

			if (health == null)
				return;

			health.OnUpdate -= OnHealthUpdate;
		}

		private void OnHealthUpdate(HealthUpdateInfo info)
		{
			if (info.Type == HealthUpdateInfo.ChangeType.Decrease)
				OnDamage();
		}

		private void OnDamage()
		{
			if (GameVars.UserAccount.AdsDisabled.Value || !IsReadyToShow)
				return;

			// Restarts the cooldown before showing the ad.
			UpdateLauncherTimeAtNow();
			AdvertisementManager.ShowVideo("video");
		}

		private void UpdateLauncherTimeAtNow()
		{
			DateTime now = DateTime.Now;
			m_LastLaunchedVideoTime = new TimeSpan(now.Ticks);
			m_NextLaunchVideoTime = new TimeSpan(now.Ticks).Add(TimeSpan.FromSeconds(showFrequence));
		}
	}
}
