// Stand-in for Unity IAP (UnityEngine.Purchasing): an offline store; purchases fail as unpaid unless a test marks the product paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        internal static readonly HashSet<string> PaidProducts = new HashSet<string>();

        static StandardPurchasingModule()
        {
            EngineLoop.OnReset += PaidProducts.Clear;
        }

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }

        // Stand-in only, for tests: the store treats this product as paid from now on (its purchase
        // succeeds, and the next initialization reports it with a receipt, as a restore does).
        public static void MarkPaid(string productId)
        {
            PaidProducts.Add(productId);
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The modules are ignored here; Unity builds the configuration from the given purchasing
        /// module.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.RemoveAll(definition => definition.id == id);
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Unlike Unity, which initializes asynchronously and reports the store's prices, this stub
        /// calls the listener before returning and gives every product the same $0.99 USD metadata.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.Products)
            {
                string receipt = StandardPurchasingModule.PaidProducts.Contains(definition.id) ? FakeStoreController.Receipt(definition.id) : null;
                products.Add(new Product(definition, new ProductMetadata("$0.99", "USD", 0.99m), receipt));
            }

            listener.OnInitialized(new FakeStoreController(listener, new ProductCollection(products.ToArray())), new FakeExtensionProvider());
        }

        private class FakeExtensionProvider : IExtensionProvider
        {
        }

        private class FakeStoreController : IStoreController
        {
            private readonly IStoreListener m_Listener;
            private readonly HashSet<string> m_Pending = new HashSet<string>();

            public FakeStoreController(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public static string Receipt(string id)
            {
                return "{\"Store\":\"fake\",\"TransactionID\":\"" + id + "\",\"Payload\":\"\"}";
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null)
                {
                    Debug.LogWarning("IAP: unknown product");
                    return;
                }

                string id = product.definition.id;
                if (m_Pending.Contains(id))
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                }
                else if (!StandardPurchasingModule.PaidProducts.Contains(id))
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    product.receipt = Receipt(id);
                    m_Pending.Add(id);
                    if (m_Listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
                    {
                        m_Pending.Remove(id);
                    }
                }
            }
        }
    }
}
