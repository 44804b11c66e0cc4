// Stand-in for Unity IAP (billing is not rebuilt). The store answers unpaid: a purchase fails
// unless a test's own call to StandInStore.MarkPaid has marked that product paid; then the
// listener gets a Google Play style receipt with a purchase token the store issued.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable
    {
        /// <summary>
        /// Store IDs are dropped here and nothing is enumerated, while Unity IAP keeps an ID for
        /// each store.
        /// </summary>
        public void Add(string id, params string[] stores) { }
        public IEnumerator GetEnumerator() { yield break; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The product type and store IDs are ignored here, while Unity IAP records both in the
        /// product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public Product(string id) { definition = new ProductDefinition { id = id }; }
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here, while Unity IAP sets it from what the store returned at
        /// initialization.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; set; }
    }

    public class ProductCollection
    {
        internal List<Product> all;
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization completes at once, within this call, and never fails here, while
            // Unity IAP initializes asynchronously and can call OnInitializeFailed.
            var store = new StandInStore { listener = listener, products = new ProductCollection { all = builder.products } };
            listener.OnInitialized(store, store);
        }
    }

    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static HashSet<string> paid = new HashSet<string>();
        static Dictionary<string, string> issued = new Dictionary<string, string>();
        public static List<Product> pending = new List<Product>();
        internal IStoreListener listener;

        /// <summary>For tests only: the next purchase of this product is paid.</summary>
        public static void MarkPaid(string productId) => paid.Add(productId);

        /// <summary>Whether the store issued this purchase token for this product.</summary>
        public static bool Issued(string token, string productId) => token != null && issued.TryGetValue(token, out string id) && id == productId;

        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product product)
        {
            if (!paid.Remove(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            issued[token] = product.definition.id;
            product.receipt = Receipt(product.definition.id, token);
            pending.Add(product);
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) pending.Remove(product);
        }

        /// <summary>A receipt as Google Play gives it: its Payload holds the purchase json and signature.</summary>
        public static string Receipt(string productId, string token)
        {
            string json = "{\"orderId\":\"GPA." + token.Substring(0, 8) + "\",\"packageName\":\"" + Application.identifier
                + "\",\"productId\":\"" + productId + "\",\"purchaseState\":0,\"purchaseToken\":\"" + token + "\"}";
            string payload = "{\"json\": \"" + json.Replace("\"", "\\\"") + "\", \"signature\": \"" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + "\"}";
            return JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = GooglePlay.Name, ["TransactionID"] = token, ["Payload"] = payload });
        }

        public void ConfirmPendingPurchase(Product product) => pending.Remove(product);
        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        /// <summary>
        /// Reports success at once without restoring anything, unlike the App Store restore in
        /// Unity IAP.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
