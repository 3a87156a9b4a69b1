/*
 * Shows and toggles whether tips are enabled for the user account. The status text uses a
 * localization key built from the template and the current state. The listener added in Start is
 * removed on destroy.
 */
using System;
using TMPro;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class ModernTipsUIController : MonoBehaviour
	{
        [SerializeField] private TMPLocalizer _statusTextLocalizer;
        [SerializeField] private string _statusLocalizationTemplate = "enabled_status.{0}";

        private ResponsiveValue<bool> _tipsEnabledStatus;
		

		private void Start()
		{   
			_tipsEnabledStatus = GameVars.UserAccount.TipsEnabled;
			_tipsEnabledStatus.OnValueChange.AddListener(OnTipsEnabledStatusChanged);

			OnTipsEnabledStatusChanged(_tipsEnabledStatus.Value);
		}

		private void OnDestroy()
		{
			GameVars.UserAccount.TipsEnabled.OnValueChange.RemoveListener(OnTipsEnabledStatusChanged);
		}

		/// <summary>
		/// Flips the stored setting and then saves the account.
		/// </summary>
		public void SwitchStatus()
		{
			_tipsEnabledStatus.Value = !_tipsEnabledStatus.Value;
			GameVars.UserAccount.Save();
		}

		private void OnTipsEnabledStatusChanged(bool enabled)
		{
			// With the default template, enabled gives the key enabled_status.true and disabled
			// gives enabled_status.false.
			_statusTextLocalizer.localizationKey = string.Format(_statusLocalizationTemplate, enabled ? "true" : "false");
			_statusTextLocalizer.UpdateText();
		}
	}
}
