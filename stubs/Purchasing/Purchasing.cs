// Stand-in for the small part of Unity IAP's API (UnityEngine.Purchasing) that the game's IAP class calls (Init, Buy,
// Restore), backed by BillingStandIn, a store with nobody paying: initialising succeeds (at once) with the products the
// builder lists, every purchase answers OnPurchaseFailed(PaymentDeclined), and a restore finds nothing (its callback
// answers false). Only when a test sets BillingStandIn.Paid do purchases go through ProcessPurchase and a restore
// replay the non-consumables and answer true.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing.Initialize " + string.Join(",", builder.products.Select(p => p.id)));
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            BillingStandIn.Store store = new BillingStandIn.Store(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    // The billing service behind Unity IAP: nobody pays, unless a test sets Paid.
    public static class BillingStandIn
    {
        // When true, purchases succeed and restores replay the non-consumables bought (for tests only; default false).
        public static bool Paid;

        internal sealed class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
        {
            readonly IStoreListener listener;
            readonly List<Product> products;

            internal Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                products = definitions.Select(d => new Product(d)).ToList();
            }

            public void InitiatePurchase(string productId)
            {
                Debug.Log("BillingStandIn: purchase " + productId + (Paid ? " paid" : " unpaid"));
                Product product = products.FirstOrDefault(p => p.definition.id == productId);
                if (product == null)
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                else if (!Paid)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

            // Nothing is owned while nobody pays: the callback answers false. When Paid, every non-consumable is replayed
            // through ProcessPurchase and the callback answers true.
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("BillingStandIn: restore" + (Paid ? " paid" : " unpaid"));
                if (Paid)
                    foreach (Product p in products.Where(p => p.definition.type != ProductType.Consumable))
                        listener.ProcessPurchase(new PurchaseEventArgs(p));
                callback?.Invoke(Paid);
            }
        }
    }
}
