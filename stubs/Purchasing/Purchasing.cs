// Stand-in for the small part of Unity IAP's API (UnityEngine.Purchasing) that a store wrapper with Init, Buy and Restore
// calls, backed by BillingStandIn, a store with nobody paying: initialising succeeds (at once) with the products the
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

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined,
        DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase => true;
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product[] all => products.ToArray();
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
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
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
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
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            Debug.Log("UnityPurchasing.Initialize " + string.Join(",", builder?.products.Select(p => p.id) ?? Enumerable.Empty<string>()));
            if (builder == null || builder.products.Count == 0)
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

        internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
        {
            readonly IStoreListener listener;
            readonly List<Product> list;
            int transactions;

            internal Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                list = definitions.Select(d => new Product(d)).ToList();
                products = new ProductCollection(list);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));

            public void InitiatePurchase(Product product)
            {
                Debug.Log("BillingStandIn: purchase " + (product?.definition.id ?? "<unknown>") + (Paid ? " paid" : " unpaid"));
                if (product == null || !list.Contains(product))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!Paid)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = "standin-" + (++transactions);
                product.receipt = "{\"Store\":\"BillingStandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public void ConfirmPendingPurchase(Product product) => Debug.Log("BillingStandIn: confirm " + product?.definition.id);

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

            // Nothing is owned while nobody pays: the callback answers false. When Paid, every non-consumable is replayed
            // through ProcessPurchase and the callback answers true.
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("BillingStandIn: restore" + (Paid ? " paid" : " unpaid"));
                if (Paid)
                    foreach (Product p in list.Where(p => p.definition.type != ProductType.Consumable))
                    {
                        p.transactionID ??= "standin-restored-" + p.definition.id;
                        p.receipt ??= "{\"Store\":\"BillingStandIn\",\"TransactionID\":\"" + p.transactionID + "\"}";
                        listener.ProcessPurchase(new PurchaseEventArgs(p));
                    }
                callback?.Invoke(Paid);
            }
        }
    }
}
