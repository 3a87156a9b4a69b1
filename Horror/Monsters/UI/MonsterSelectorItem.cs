/*
 * Shows one monster variation as a selector card. SetData fills the sprites and localized texts
 * and then sets the lock overlay. The start button stores the variation as the selected monster
 * and opens the difficulty screen, while the unlock button starts the purchase of the variation's
 * product. A listener on the account's unlock event refreshes the overlay while the card exists.
 */
using Horror.Billing;
using Horror.Screens;
using UnityEngine;
using UnityEngine.UI;

namespace Horror.Monsters.UI
{
	[System.Serializable]
	public class MonsterSelectorItem : MonoBehaviour
	{
		[SerializeField]
		public TMPLocalizer title;
		[SerializeField]
		public TMPLocalizer description;
		[SerializeField]
		public Image backgroundImage;
		[SerializeField]
		public Image avatarImage;
		[SerializeField]
		public Button startButton;
		[SerializeField]
		public Button unlockButton;
		[SerializeField]
		public RectTransform lockerTransform;

		private MonsterVariationInfo _data;

		void Awake()
		{
			// Removed again in OnDestroy, so the account event does not call back a destroyed
			// card.
			GameVars.UserAccount.CharacterUnlockedEvent.AddListener(OnUnlock);
			startButton.onClick.AddListener(StartAction);
			unlockButton.onClick.AddListener(RequestUnlockCharacter);
		}

		void OnDestroy()
		{
			GameVars.UserAccount.CharacterUnlockedEvent.RemoveListener(OnUnlock);
		}

		public void StartAction()
		{
			GameVars.SelectedMonster = _data;
			MenuScreenHandler.Instance.SelectDifficultyScreen();
		}

		public void RequestUnlockCharacter()
		{
			if (_data == null)
			{
				Debug.LogWarning("Data is not set");
				return;
			}

			IProduct product = IAPManager.GetProduct(_data.locker.unlockerIAPProductId);
			if (product == null)
			{
				Debug.LogWarning(string.Format("Product '{0}' not defined", _data.locker.unlockerIAPProductId));
				return;
			}

			product.Purchase();
		}

		public void SetData(MonsterVariationInfo data)
		{
			_data = data;
			backgroundImage.sprite = data.descriptions.banner;
			avatarImage.sprite = data.descriptions.icon;
			// For a localization id "ghost", the keys become "ghost_title" and "ghost_desc".
			title.localizationKey = string.Format("{0}_title", data.descriptions.localizationId);
			title.UpdateText();
			description.localizationKey = string.Format("{0}_desc", data.descriptions.localizationId);
			description.UpdateText();
			UpdateLockerState();
		}

		/// <summary>
		/// Reacts to any unlock, whatever id it carries, because UpdateLockerState rechecks this
		/// card's own product id.
		/// </summary>
		private void OnUnlock(string id)
		{
			if (_data == null)
			{
				return;
			}

			UpdateLockerState();
		}

		private void UpdateLockerState()
		{
			// The card is available when it is not locked by default or its product id is unlocked
			// in the account. The overlay shows whenever the card is not available, which includes
			// the case where no data is set.
			bool visible = _data != null && 
						(!_data.locker.lockedByDefault || GameVars.UserAccount.CharacterUnlocked(_data.locker.unlockerIAPProductId));

			lockerTransform.gameObject.SetActive(!visible);
		}
	}
}
