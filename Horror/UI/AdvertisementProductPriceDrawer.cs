/*
 * Points the inherited price drawer at the disable-advertisement product on Start.
 */
using System;

namespace Horror.UI
{
	[Serializable]
	public class AdvertisementProductPriceDrawer : IAPProductPriceDrawer
	{
		protected virtual void Start()
		{
			SetTarget(ResourceValues.Billing.DisableAdvertisementId);
		}
	}
}
