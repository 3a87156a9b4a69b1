/*
 * Offers the unlock-all product. On Start it points the price drawer at that product and hides
 * this GameObject once the special offer is purchased, applying the current state immediately and
 * following later changes.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class ModernIAPUIController : MonoBehaviour
	{
        [SerializeField] private IAPProductPriceDrawer _productPriceDrawer;

        private ResponsiveValue<bool> _specialOfferPurchased;
        

        private void Start()
        {
            _productPriceDrawer.SetTarget(ResourceValues.Billing.UnlockAllId);
            
            _specialOfferPurchased = GameVars.UserAccount.SpecialOfferPurchased;
            _specialOfferPurchased.OnValueChange.AddListener(OnSpecialOfferPurchasedStatusChanged);

            OnSpecialOfferPurchasedStatusChanged(_specialOfferPurchased.Value);
        }

		
		/// <summary>
		/// Buys whatever product the price drawer targets, so Start must have run first.
		/// </summary>
		public void PurchaseProduct()
        {   
            _productPriceDrawer.Target.Purchase();
        }
		
        private void OnSpecialOfferPurchasedStatusChanged(bool purchased)
        {
	        gameObject.SetActive(!purchased);
        }
	}
}
