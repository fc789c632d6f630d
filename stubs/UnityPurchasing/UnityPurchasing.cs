// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initializes at once with the products the
// builder names (each at the fake store's price), and every purchase answers failed (unpaid). Only a test's own call to
// StoreController.CompletePurchaseForTest hands a paid purchase to the listener.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString = "";
        public string localizedTitle = "";
        public string localizedDescription = "";
        public string isoCurrencyCode = "USD";
        public decimal localizedPrice;
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Priced as Unity IAP's own fake store prices every product.
            metadata = new ProductMetadata { localizedTitle = definition.id, localizedPriceString = "$0.01", localizedPrice = 0.01m };
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IStoreConfiguration
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> _products = new List<ProductDefinition>();
        readonly StoreConfiguration _configuration = new StoreConfiguration();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)_configuration;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.Add(new ProductDefinition(id, type));
            return this;
        }

        internal IEnumerable<ProductDefinition> products
        {
            get { return _products; }
        }
    }

    class StoreConfiguration : IGooglePlayConfiguration, IAppleExtensions, IExtensionProvider
    {
        public void SetPublicKey(string key) { }

        /// <summary>
        /// The callback is dropped, so no purchase is ever reported as deferred, whereas Unity IAP
        /// calls it when an Apple purchase is deferred for approval.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }
    }

    public class StoreController : IStoreController
    {
        readonly IStoreListener _listener;

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public static StoreController Current { get; private set; }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId, string payload)
        {
            Product product = products.WithID(productId) ?? new Product(new ProductDefinition(productId, ProductType.Consumable));
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        // For tests only: hands the listener a paid purchase of productId with the given receipt.
        public PurchaseProcessingResult CompletePurchaseForTest(string productId, string transactionId, string receipt)
        {
            // An id that was never added to the builder gives null here, and the next line then
            // throws NullReferenceException.
            Product product = products.WithID(productId);
            product.transactionID = transactionId;
            product.receipt = receipt;
            return _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] all = builder.products.Select(d => new Product(d)).ToArray();
            // Current is replaced on every call and is set before either listener call, even when
            // initialization fails for lack of products.
            Current = new StoreController(listener, new ProductCollection(all));
            if (all.Length == 0)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
                listener.OnInitialized(Current, builder.Configure<StoreConfiguration>());
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController.Initialize(listener, builder);
        }
    }

    public static class MiniJsonExtensions
    {
        public static Dictionary<string, object> dictionaryFromJson(this string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return ToObject(doc.RootElement) as Dictionary<string, object>;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    // ToDictionary throws ArgumentException on a repeated property name, and only
                    // JsonException is caught, so such JSON throws out of dictionaryFromJson,
                    // while Unity IAP's MiniJson keeps the last value for the name.
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
