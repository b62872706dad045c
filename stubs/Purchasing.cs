// Stand-in for Unity IAP (UnityEngine.Purchasing and its receipt validation), a billing service: the store
// answers unpaid, so every purchase fails. Only the tests may switch it to paid (Store.paid); then it hands
// ProcessPurchase a receipt signed for Application.identifier, which CrossPlatformValidator checks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
        public string receipt, transactionID;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Calls OnInitialized with the products added, each available.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition definition in builder.products)
                store.products.all.Add(new Product { definition = definition, availableToPurchase = true });
            Debug.Log("Store initialized with " + string.Join(", ", builder.products.Select(p => p.id)));
            // Calls OnInitialized inside this call, before Initialize returns, while Unity IAP
            // initializes asynchronously and answers later.
            listener.OnInitialized(store, store);
        }
    }

    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Unpaid unless a test sets it.</summary>
        internal static bool paid;

        private readonly IStoreListener listener;

        public ProductCollection products { get; } = new ProductCollection();

        internal Store(IStoreListener listener) { this.listener = listener; }

        public void InitiatePurchase(Product product)
        {
            // Unless paid is set, the purchase is declined at once with PaymentDeclined, whereas
            // Unity IAP opens the platform's purchase flow and reports its outcome later.
            if (!paid)
            {
                Debug.Log("Store: payment declined for " + product.definition.id);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString();
            product.receipt = CrossPlatformValidator.Sign(product.definition.id, product.transactionID, Application.identifier);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() => (T)(object)this;

        /// <summary>The store holds no earlier purchase, so the restore ends at once with nothing to hand on.</summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception { }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public enum GooglePurchaseState { Purchased }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public string purchaseToken { get; internal set; }
        public GooglePurchaseState purchaseState { get; internal set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public string originalTransactionIdentifier { get; internal set; }
        public DateTime subscriptionExpirationDate { get; internal set; }
        public DateTime cancellationDate { get; internal set; }
        public int quantity { get; internal set; }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() => Encoding.UTF8.GetBytes("stand-in store key");
    }

    public static class AppleTangle
    {
        public static byte[] Data() => Encoding.UTF8.GetBytes("stand-in apple root");
    }

    /// <summary>
    /// A receipt is "product|transaction|app id|ticks|signature", the signature an HMAC of the rest with the Google
    /// key. Validate accepts only a receipt with a good signature for this app id.
    /// </summary>
    public class CrossPlatformValidator
    {
        private readonly byte[] googleKey;
        private readonly string appId;

        /// <summary>
        /// The Apple root certificate is ignored, so only the pipe-separated receipt form
        /// validates, whereas Unity's validator also checks Apple receipts with it.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            googleKey = googlePublicKey;
            appId = appBundleId;
        }

        internal static string Sign(string productId, string transactionId, string appId)
        {
            string payload = string.Join("|", productId, transactionId, appId, DateTime.UtcNow.Ticks);
            return payload + "|" + Signature(GooglePlayTangle.Data(), payload);
        }

        private static string Signature(byte[] key, string payload) =>
            Convert.ToBase64String(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(payload)));

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string[] parts = (unityIAPReceipt ?? "").Split('|');
            if (parts.Length != 5 || parts[2] != appId || !long.TryParse(parts[3], out long ticks)
                || parts[4] != Signature(googleKey, string.Join("|", parts.Take(4))))
                throw new IAPSecurityException();
            return new IPurchaseReceipt[]
            {
                new GooglePlayReceipt
                {
                    productID = parts[0], transactionID = parts[1], purchaseToken = parts[4],
                    purchaseDate = new DateTime(ticks, DateTimeKind.Utc), purchaseState = GooglePurchaseState.Purchased
                }
            };
        }
    }
}
