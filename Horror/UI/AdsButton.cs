/*
 * Hides its GameObject while ads are disabled for the user account and shows it otherwise. It
 * applies the current value in Awake and follows later changes until destroyed.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class AdsButton : MonoBehaviour
	{
		protected virtual void Awake()
		{
			GameVars.UserAccount.AdsDisabled.OnValueChange.AddListener(OnAdsStateChanged);
			OnAdsStateChanged(GameVars.UserAccount.AdsDisabled.Value);
		}

		protected virtual void OnDestroy()
		{
			GameVars.UserAccount.AdsDisabled.OnValueChange.RemoveListener(OnAdsStateChanged);
		}

		private void OnAdsStateChanged(bool disabled)
		{
			gameObject.SetActive(!disabled);
		}
	}
}
