/*
 * Keeps a registry of store products keyed by product id and configures Unity IAP from it.
 * AddProduct registers or replaces entries, and GetProducts and GetProduct read them. Initialize
 * builds a purchasing configuration from the products registered at that moment and starts Unity
 * IAP with the shared Controller as its listener, so products must be added before Initialize is
 * called.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace Horror.Billing
{
    /// <summary>
    /// Registry of the game's store products; Initialize configures Unity IAP with them.
    /// </summary>
    public static class IAPManager
    {
        private static readonly List<BillingProduct> m_Products = new List<BillingProduct>();

        public static readonly UnityEvent InitializedEvent = new UnityEvent();

        public static IAPController Controller { get; } = new IAPController();

        /// <summary>
        /// A product with an id already registered replaces the earlier one.
        /// </summary>
        public static void AddProduct(BillingProduct product)
        {
            // Removing matches first keeps ids unique, so GetProduct finds the latest product
            // added.
            m_Products.RemoveAll(p => p.ProductID == product.ProductID);
            m_Products.Add(product);
        }

        public static IEnumerable<IProduct> GetProducts()
        {
            // A new list is returned, so callers changing it leave the registry untouched.
            return new List<IProduct>(m_Products);
        }

        public static IProduct GetProduct(string id)
        {
            // Gives null when no product has this id.
            return m_Products.Find(p => p.ProductID == id);
        }

        public static void Initialize()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (BillingProduct product in m_Products)
            {
                builder.AddProduct(product.ProductID, product.ProductType);
            }

            UnityPurchasing.Initialize(Controller, builder);
        }
    }
}
