/*
 * Wraps Unity IAP: builds the product catalogue, receives the store's callbacks and republishes
 * completed purchases as events on the notification system. Initialize registers one
 * non-consumable product for each paid, pay-with-currency or promotion skin, plus the noads and
 * bundle items, each ID prefixed with Game.Data.m_prefixIAP. OnInitialized stores the controller
 * and extensions in static fields that Price, BuyProduct and RestorePurchases require.
 * ProcessPurchase strips the prefix again, so subscribers see the same bare ID that is passed to
 * BuyProduct or Price.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

using Bloop;

/// <summary>
/// Snapshot of a completed store purchase; the constructor copies the transaction ID, localized
/// price and title from the product.
/// </summary>
public class PurchaseEvent
{
    public string m_id;
    public Product m_product;

    public string m_productName;
    public double m_productPrice;
    public string m_transactionID;

    public PurchaseEvent(string p_id, Product p_product)
    {
        m_id = p_id;
        m_product = p_product;
        m_transactionID = p_product.transactionID;
        // localizedPrice is a decimal and is converted to double here.
        m_productPrice = (double)p_product.metadata.localizedPrice;
        m_productName = p_product.metadata.localizedTitle;
    }
}

public class PurchaseCurrencyEvent
{
    public string m_id;
    public string m_source;

    public PurchaseCurrencyEvent(string p_id, string p_source)
    {
        m_id = p_id;
        m_source = p_source;
    }
}

public class IAPSystem : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static IAPSystem _instance;

    /// <summary>
    /// Only the first instance initializes, and only if the store is not already set up.
    /// </summary>
    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
            if (m_StoreController == null && !IsInitialized())
            {
                Initialize();
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On resume (pauseStatus false) initialization runs again, with no instance or initialized
        // check.
        if (!pauseStatus)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < Game.Data.m_skins.Count; i++)
        {
            SkinSetting setting = Game.Data.m_skins[i];
            if (setting.m_availability == Availability.Pay || setting.m_availability == Availability.PayCurrency || setting.m_availability == Availability.Promote)
            {
                // The skin whose id equals ActionSkin.Nothing is left out of the catalogue even if
                // it is paid.
                if (setting.m_id != (int)ActionSkin.Nothing)
                {
                    // The product ID is the prefix followed by the skin's numeric id, for example
                    // the prefix + 12.
                    builder.AddProduct(Game.Data.m_prefixIAP + setting.m_id, ProductType.NonConsumable);
                }
            }
        }
        builder.AddProduct(Game.Data.m_prefixIAP + "noads", ProductType.NonConsumable);
        builder.AddProduct(Game.Data.m_prefixIAP + "bundle", ProductType.NonConsumable);
        // Asynchronous; the result arrives in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    // Returns true if prerequisites are set
    public static bool IsInitialized()
    {
        // All three statics are required, so this returns false until OnInitialized has run.
        return _instance != null && m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Takes the unprefixed ID and returns the store's localized price string, or an empty string
    /// when the store is not ready or the ID is unknown.
    /// </summary>
    public static string Price(string productId)
    {
        string price = string.Empty;
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(Game.Data.m_prefixIAP + productId);
            if (product != null)
            {
                price = product.metadata.localizedPriceString;
            }
        }

        return price;
    }

    /// <summary>
    /// Takes the unprefixed ID; the outcome arrives later through ProcessPurchase or
    /// OnPurchaseFailed, and failures here are only logged.
    /// </summary>
    public static void BuyProduct(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(Game.Data.m_prefixIAP + productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public static void RestorePurchases()
    {
        if (IsInitialized())
        {
            // Restoring is attempted only on iOS and macOS players, through the Apple extension;
            // other platforms only log.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result +
                        ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        // Replace removes every occurrence of the prefix, leaving for example "noads" for the
        // prefix + "noads".
        NotificationSystem.Publish(new PurchaseEvent(args.purchasedProduct.definition.id.Replace(Game.Data.m_prefixIAP, string.Empty), args.purchasedProduct));

        // Complete tells the store the purchase is finished and not left pending, so subscribers
        // must grant the content while handling the event.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
