// Stand-in for Unity IAP: the store initialises with the game's products at a placeholder price and answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType
{
    Consumable,
    NonConsumable,
    Subscription
}

public enum PurchaseProcessingResult
{
    Complete,
    Pending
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
    Unknown
}

public enum InitializationFailureReason
{
    PurchasingUnavailable,
    NoProductsAvailable,
    AppNotKnown
}

public interface IPurchasingModule
{
}

public interface IStoreExtension
{
}

public interface IAppleExtensions : IStoreExtension
{
    void RestoreTransactions(Action<bool> p_callback);
}

public interface IExtensionProvider
{
    T GetExtension<T>() where T : IStoreExtension;
}

public interface IStoreController
{
    ProductCollection products { get; }
    void InitiatePurchase(Product p_product);
}

public interface IStoreListener
{
    void OnInitialized(IStoreController p_controller, IExtensionProvider p_extensions);
    void OnInitializeFailed(InitializationFailureReason p_error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs p_args);
    void OnPurchaseFailed(Product p_product, PurchaseFailureReason p_reason);
}

public class StandardPurchasingModule : IPurchasingModule
{
    public static StandardPurchasingModule Instance()
    {
        return new StandardPurchasingModule();
    }
}

public class ConfigurationBuilder
{
    internal List<ProductDefinition> _products = new List<ProductDefinition>();

    public static ConfigurationBuilder Instance(IPurchasingModule p_first, params IPurchasingModule[] p_rest)
    {
        return new ConfigurationBuilder();
    }

    public ConfigurationBuilder AddProduct(string p_id, ProductType p_type)
    {
        _products.Add(new ProductDefinition(p_id, p_type));
        return this;
    }
}

public class ProductDefinition
{
    public string id { get; private set; }
    public string storeSpecificId { get; private set; }
    public ProductType type { get; private set; }

    internal ProductDefinition(string p_id, ProductType p_type)
    {
        id = p_id;
        storeSpecificId = p_id;
        type = p_type;
    }
}

public class ProductMetadata
{
    public string localizedPriceString { get; private set; }
    public string localizedTitle { get; private set; }
    public decimal localizedPrice { get; private set; }

    internal ProductMetadata(string p_priceString, string p_title, decimal p_price)
    {
        localizedPriceString = p_priceString;
        localizedTitle = p_title;
        localizedPrice = p_price;
    }
}

public class Product
{
    public ProductDefinition definition { get; private set; }
    public ProductMetadata metadata { get; private set; }
    public bool availableToPurchase { get; private set; }
    public string transactionID { get; internal set; }

    internal Product(ProductDefinition p_definition)
    {
        definition = p_definition;
        // Every product gets the placeholder price string, a 0.99 price and its id as title, where
        // Unity takes them from the store.
        metadata = new ProductMetadata(UnityPurchasing.PlaceholderPrice, p_definition.id, 0.99m);
        availableToPurchase = true;
    }
}

public class ProductCollection
{
    private List<Product> _products;

    internal ProductCollection(List<Product> p_products)
    {
        _products = p_products;
    }

    public Product WithID(string p_id)
    {
        return _products.Find(p => p.definition.id == p_id);
    }
}

public class PurchaseEventArgs
{
    public Product purchasedProduct { get; private set; }

    internal PurchaseEventArgs(Product p_product)
    {
        purchasedProduct = p_product;
    }
}

public static class UnityPurchasing
{
    // Every product's price string.
    public const string PlaceholderPrice = "$0.99";

    private static IStoreListener _listener;
    private static StoreController _controller;
    private static int _transactions;

    internal static void Reset()
    {
        _listener = null;
        _controller = null;
        _transactions = 0;
    }

    public static void Initialize(IStoreListener p_listener, ConfigurationBuilder p_builder)
    {
        List<Product> products = p_builder._products.ConvertAll(d => new Product(d));
        // Initialisation succeeds one frame later with every added product, and OnInitializeFailed
        // is never called, where Unity asks the store and can fail.
        Engine.After(Engine.FrameTime, () =>
        {
            _listener = p_listener;
            _controller = new StoreController(p_listener, new ProductCollection(products));
            p_listener.OnInitialized(_controller, new ExtensionProvider());
        });
    }

    // Tests: completes a purchase of the product (its full id, as the game added it) with the listener of the last initialised store.
    public static PurchaseProcessingResult CompletePurchaseForTest(string p_productId)
    {
        Product product = _controller.products.WithID(p_productId);
        if (product == null)
        {
            throw new InvalidOperationException("No product " + p_productId + " in the store");
        }
        product.transactionID = "test-" + (++_transactions);
        Engine.Report("purchase: " + p_productId + " completed (test)");
        return _listener.ProcessPurchase(new PurchaseEventArgs(product));
    }

    private class StoreController : IStoreController
    {
        private IStoreListener _listener;

        public ProductCollection products { get; private set; }

        public StoreController(IStoreListener p_listener, ProductCollection p_products)
        {
            _listener = p_listener;
            products = p_products;
        }

        /// <summary>
        /// Every purchase fails with PaymentDeclined a frame later and no store opens; Unity starts
        /// the store's purchase flow.
        /// </summary>
        public void InitiatePurchase(Product p_product)
        {
            Engine.Report("purchase: " + p_product.definition.id + " not paid");
            Engine.After(Engine.FrameTime, () => _listener.OnPurchaseFailed(p_product, PurchaseFailureReason.PaymentDeclined));
        }
    }

    private class ExtensionProvider : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>
        /// Reports success a frame later without replaying any purchase, where Unity's restore
        /// sends earlier purchases to ProcessPurchase.
        /// </summary>
        public void RestoreTransactions(Action<bool> p_callback)
        {
            Engine.Report("purchase: restore, nothing to restore");
            Engine.After(Engine.FrameTime, () => p_callback(true));
        }
    }
}
