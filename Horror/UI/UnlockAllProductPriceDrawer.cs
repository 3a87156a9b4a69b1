/*
 * Points the inherited price display at the unlock-all product when the component starts.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
    [Serializable]
    public class UnlockAllProductPriceDrawer : IAPProductPriceDrawer 
    {
        protected virtual void Start()
        {
            SetTarget(ResourceValues.Billing.UnlockAllId);
        }
    }
}
