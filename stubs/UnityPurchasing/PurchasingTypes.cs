// Stand-in for Unity IAP's (UnityEngine.Purchasing) value types: products, their definition and metadata, enums.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        ExistingPurchasePending,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public class ProductDefinition
    {
        /// <summary>
        /// The type argument is dropped here; Unity's ProductDefinition keeps it as type.
        /// </summary>
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// currencyCode and price are dropped; Unity's ProductMetadata exposes them as
        /// isoCurrencyCode and localizedPrice.
        /// </summary>
        public ProductMetadata(string priceString, string currencyCode, decimal price)
        {
            localizedPriceString = priceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, string receipt)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> m_ById = new Dictionary<string, Product>();

        internal ProductCollection(Product[] products)
        {
            foreach (Product product in products)
            {
                m_ById[product.definition.id] = product;
            }
        }

        public Product WithID(string id)
        {
            return id != null && m_ById.TryGetValue(id, out Product product) ? product : null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }
}
