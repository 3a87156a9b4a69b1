/*
 * A button that starts the unlock-all purchase on click and hides itself once the special offer
 * has been bought. Awake applies the current purchase state and subscribes to changes; the product
 * is fetched later, in Start.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Horror.UI
{
	[Serializable]
	public class IAPUnlockAllButton : MonoBehaviour, IPointerClickHandler
	{
		private Horror.Billing.IProduct _product;

		
		protected virtual void Start()
		{
			_product = Horror.Billing.IAPManager.GetProduct(ResourceValues.Billing.UnlockAllId);
		}

		protected virtual void Awake()
		{
			GameVars.UserAccount.SpecialOfferPurchased.OnValueChange.AddListener(OnStateChanged);
			
			OnStateChanged(GameVars.UserAccount.SpecialOfferPurchased.Value);
		}


		public void OnPointerClick(PointerEventData eventData)
		{
			_product.Purchase();
		}

		private void OnStateChanged(bool disabled)
		{
			gameObject.SetActive(!disabled);
		}
	}
}
