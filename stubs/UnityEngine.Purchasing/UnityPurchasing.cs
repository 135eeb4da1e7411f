// Stand-in for Unity IAP (UnityEngine.Purchasing) and the phone's store: initialisation, the store
// listener and controller. The store knows the prices in StorePrices; every purchase is declined
// (unpaid) unless a test calls StandardPurchasingModule.ApprovePurchasesForTest(true).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        internal static bool approvePurchases;

        /// <summary>
        /// Each call makes a new module, whereas Unity's Instance() hands back one shared instance.
        /// </summary>
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }

        /// <summary>Test hook: makes the store approve (true) or decline (false) every purchase.</summary>
        public static void ApprovePurchasesForTest(bool approve)
        {
            approvePurchases = approve;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored; the builder only collects the product definitions.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    /// <summary>The price texts that the store lists; a product not listed here is unavailable.</summary>
    static class StorePrices
    {
        public const string currency = "USD";

        public static readonly Dictionary<string, string> prices = new Dictionary<string, string>
        {
            { "coin_1", "$0.99" },
            { "coin_2", "$2.99" },
            { "coin_3", "$4.99" },
            { "pack_1", "$1.99" },
            { "pack_2", "$3.99" },
            { "pack_3", "$6.99" },
            { "pack_4", "$9.99" }
        };
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers the listener at once: initialised with the configured products the store lists.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.ConvertAll(d =>
            {
                StorePrices.prices.TryGetValue(d.id, out string price);
                return new Product(d, new ProductMetadata(price ?? "", d.id, "", StorePrices.currency), price != null);
            });
            if (!products.Exists(p => p.availableToPurchase))
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
                listener.OnInitialized(new StoreController(listener, new ProductCollection(products.ToArray())), null);
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            int transactions;

            public ProductCollection products { get; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(products.WithID(productId));
            }

            /// <summary>Answers the listener at once, before returning.</summary>
            public void InitiatePurchase(Product product)
            {
                if (product == null || !product.availableToPurchase)
                {
                    Console.WriteLine("[Store] purchase " + product?.definition.id + ": unavailable");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (!StandardPurchasingModule.approvePurchases)
                {
                    Console.WriteLine("[Store] purchase " + product.definition.id + " " + product.metadata.localizedPriceString + ": payment declined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    product.transactionID = "T" + (++transactions);
                    Console.WriteLine("[Store] purchase " + product.definition.id + " " + product.metadata.localizedPriceString + ": approved");
                    // The listener's PurchaseProcessingResult is dropped, so a Pending answer is
                    // never completed or sent again, whereas Unity delivers a pending purchase
                    // again on a later initialisation.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            }
        }
    }
}
