/*
 * Implements Unity IAP's store listener for IAPManager. OnInitialized keeps the store controller,
 * copies localized prices onto known products and then raises IAPManager.InitializedEvent. Until
 * that happens, IsInitialized is false and every Purchase fails at once. Purchase parks a callback
 * under the product id and starts the store purchase, and ProcessPurchase or OnPurchaseFailed
 * later passes the outcome to that callback through Complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Horror.Billing
{
    /// <summary>
    /// Unity IAP listener of <see cref="IAPManager"/>: fills prices when the store is ready and
    /// runs a product's PurchaseCallback only for a processed purchase.
    /// </summary>
    public class IAPController : IStoreListener
    {
        private IStoreController m_Store;
        /// <summary>
        /// Holds one waiting callback per product id. A second purchase of the same id started
        /// before the first ends replaces the earlier callback, which is then never called.
        /// </summary>
        private readonly Dictionary<string, Action<ProductEventData>> m_PurchaseCallbacks = new Dictionary<string, Action<ProductEventData>>();

        public bool IsInitialized => m_Store != null;

        /// <summary>
        /// Null before the store is ready or for a product the store does not know.
        /// </summary>
        public Product GetNativeProduct(BillingProduct product)
        {
            return m_Store == null || product == null ? null : m_Store.products.WithID(product.ProductID);
        }

        public void Purchase(BillingProduct product, Action<ProductEventData> callback)
        {
            Product nativeProduct = GetNativeProduct(product);

            // Reports failure at once, without reaching the store, when the store isn't ready,
            // doesn't know the id, or marks the product unavailable.
            if (nativeProduct == null || !nativeProduct.availableToPurchase)
            {
                Debug.LogWarning($"IAP: product '{product.ProductID}' is not available");
                callback?.Invoke(new ProductEventData(product, false));
                return;
            }

            m_PurchaseCallbacks[product.ProductID] = callback;
            m_Store.InitiatePurchase(nativeProduct);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_Store = controller;

            foreach (BillingProduct product in IAPManager.GetProducts())
            {
                Product nativeProduct = GetNativeProduct(product);

                if (nativeProduct != null)
                {
                    product.price = nativeProduct.metadata.localizedPriceString;
                }
            }

            // Raised after the prices are set, so listeners already see them.
            IAPManager.InitializedEvent.Invoke();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning($"IAP: initialization failed: {error}");
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
        {
            string id = purchaseEvent.purchasedProduct.definition.id;
            BillingProduct product = IAPManager.GetProduct(id) as BillingProduct;

            Debug.Log($"IAP: product '{id}' purchased");
            // Grants first, then answers any waiting callback. An id that IAPManager doesn't know
            // is not granted but is still completed, and returning Complete tells Unity IAP the
            // transaction is finished.
            product?.PurchaseCallback?.Invoke();
            Complete(id, product, true);

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            string id = product.definition.id;

            Debug.Log($"IAP: purchase of '{id}' failed: {failureReason}");
            // Nothing is granted on failure; only a waiting callback hears false.
            Complete(id, IAPManager.GetProduct(id), false);
        }

        private void Complete(string id, IProduct product, bool success)
        {
            // Remove with out takes the callback and drops it in one step, so a purchase not
            // started through Purchase, such as a restore, reports to no callback.
            if (m_PurchaseCallbacks.Remove(id, out Action<ProductEventData> callback))
            {
                callback?.Invoke(new ProductEventData(product, success));
            }
        }
    }
}
