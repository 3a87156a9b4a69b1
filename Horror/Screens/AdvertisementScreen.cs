/*
 * Screen for the purchase that turns off advertisements. It shows the product's price text and a
 * number parsed from it. It switches between the main activity while ads are on and the success
 * activity once the account has ads disabled; this code only ever hides the fail activity. The
 * product is fetched lazily, and its change event refreshes the price text.
 */
using Horror.Activities;
using Horror.Billing;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

namespace Horror.Screens
{
	[System.Serializable]
	public class AdvertisementScreen : ScreenActivity
	{
		public IProduct Product
		{
			get
			{
				// Retried on every read until the manager returns a product. The change listener
				// is attached only once, when the product is first found.
				if (m_Product == null)
				{
					m_Product = IAPManager.GetProduct(ResourceValues.Billing.DisableAdvertisementId);
					if (m_Product != null)
					{
						m_Product.onChange += OnProductUpdate;
					}
				}

				return m_Product;
			}
		}

		[SerializeField]
		public TMP_Text productPrice;
		[SerializeField]
		public TMP_Text productPriceDiscount;

		[SerializeField]
		public ActivityBase mainActivity;
		[SerializeField]
		public ActivityBase successActivity;
		[SerializeField]
		public ActivityBase failActivity;

		private IProduct m_Product;
		private ActivityBase[] m_activitiesArray;
		/// <summary>
		/// Removes every character except digits, '|', '.' and '-'; inside a character class, '|'
		/// is a literal character.
		/// </summary>
		private static readonly Regex m_CurrencyCleanerRegex = new Regex("[^\\d|\\.\\-]");

		protected virtual void Awake()
		{
			m_activitiesArray = new[] { mainActivity, successActivity, failActivity };
		}

		protected virtual void Start()
		{
			UpdateUI();
			UpdateTargetScreen();
		}

		protected virtual void OnEnable()
		{
			UpdateTargetScreen();
			UpdateUI();
		}

		protected virtual void OnDestroy()
		{
			if (m_Product != null)
			{
				m_Product.onChange -= OnProductUpdate;
			}
		}

		public void RequestPurchase()
		{
			Product.Purchase((ProductEventData data) =>
			{
				// The callback ignores the event data and rereads the account's ads flag to choose
				// the activity.
				UpdateTargetScreen();
			});
		}

		protected virtual void OnProductUpdate()
		{
			UpdateUI();
		}

		protected virtual void UpdateUI()
		{
			if (Product == null)
			{
				return;
			}

			string price = string.IsNullOrEmpty(Product.price) ? string.Empty : Product.price;
			productPrice.text = price;
			// For a price "$4.99", the regex leaves "4.99", which parses to 4.99. An empty or
			// unparsable price gives 0, and the format "#.##" prints 0 as an empty string.
			productPriceDiscount.text = CastCurrencyToDouble(Product.price).ToString("#.##");
		}

		private double CastCurrencyToDouble(string currencyText)
		{
			if (string.IsNullOrEmpty(currencyText))
			{
				return 0d;
			}

			string purifiedPrice = m_CurrencyCleanerRegex.Replace(currencyText, string.Empty);
			double price = 0d;
			double.TryParse(purifiedPrice, out price);

			return price;
		}

		private void UpdateTargetScreen()
		{
			if (GameVars.UserAccount.AdsDisabled.Value)
			{
				ActicateActivity(successActivity);
			}
			else
			{
				ActicateActivity(mainActivity);
			}
		}

		private void ActicateActivity(ActivityBase activity)
		{
			if (m_activitiesArray == null)
			{
				return;
			}

			// Shows only the given activity and hides the other two.
			foreach (ActivityBase a in m_activitiesArray)
			{
				a.SetVisibility(a == activity);
			}
		}
	}
}
