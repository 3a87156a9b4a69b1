/*
 * Holds one product's store id, product type and grant action, plus a price that raises onChange
 * on every assignment, even of an equal value. Purchase only forwards to IAPManager.Controller, so
 * the callback passed in hears the outcome while granting is left to PurchaseCallback.
 */
using System;
using UnityEngine.Purchasing;

namespace Horror.Billing
{
    /// <summary>
    /// A product registered in <see cref="IAPManager"/>; PurchaseCallback grants it and runs on a
    /// successful purchase or a restore.
    /// </summary>
    public class BillingProduct : IProduct
    {
        /// <summary>
        /// Stays empty for a product the store never priced.
        /// </summary>
        private string m_Price = string.Empty;

        public BillingProduct(string id, ProductType type, Action callback)
        {
            ProductID = id;
            ProductType = type;
            PurchaseCallback = callback;
        }

        public event Action onChange;

        public string ProductID { get; }

        public ProductType ProductType { get; }

        public Action PurchaseCallback { get; }

        public string price
        {
            get => m_Price;
            internal set
            {
                m_Price = value;
                onChange?.Invoke();
            }
        }

        public void Purchase()
        {
            Purchase(null);
        }

        public void Purchase(Action<ProductEventData> callback)
        {
            IAPManager.Controller.Purchase(this, callback);
        }
    }
}
