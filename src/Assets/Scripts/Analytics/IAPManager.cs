/*
 * Sells a remove-ads unlock and four diamond packs through Unity IAP. Start registers the products
 * and begins initialization. OnInitialized then stores the controller and extension provider that
 * buying, restoring and price lookups depend on. A buy call remembers the caller's class name,
 * shows a loading popup and starts the purchase. The store then answers with ProcessPurchase or
 * OnPurchaseFailed, which hide the popup and, for valid receipts, grant diamonds or the ad
 * removal, save the data and raise the static events; ProcessPurchase also reports analytics.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Pelnelin;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class IAPManager : UnitySingleton<IAPManager>, IStoreListener
{
    // Unity IAP objects 
    private IStoreController storeController;
    private IExtensionProvider extensionProvider;

    /// <summary>
    /// Raised after remove-ads has been saved, both for a completed purchase and for a
    /// duplicate-transaction failure with a valid receipt.
    /// </summary>
    public static event Action EventRemoveAds;

    /// <summary>
    /// Raised after a pack's diamonds have been added and saved.
    /// </summary>
    public static event Action BuyDiamondsEvent;

    public const string PNRemoveAds = "remove_ads";
    public const string PNDiamonds100 = "diamonds_100";
    public const string PNDiamonds300 = "diamonds_300";
    public const string PNDiamonds750 = "diamonds_750";
    public const string PNDiamonds1500 = "diamonds_1500";

    /// <summary>
    /// Set by BuyProduct and read by ProcessPurchase for analytics. A purchase processed without a
    /// preceding BuyProduct call reports the last stored value, which starts out empty.
    /// </summary>
    private string className = string.Empty;
    /// <summary>
    /// True from InitiatePurchase until the store answers. ProcessPurchase uses it to send
    /// remove-ads analytics only for purchases started through BuyProduct, and both store callbacks
    /// reset it.
    /// </summary>
    public static bool newPurchaseFlag = false;

    void Start()
    {
        if (storeController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Each product uses the same id on the Apple and Google stores; remove_ads is
        // NonConsumable and the diamond packs are Consumable.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PNRemoveAds, ProductType.NonConsumable, new IDs {
            { PNRemoveAds, AppleAppStore.Name},
            { PNRemoveAds, GooglePlay.Name }
        });
        builder.AddProduct(PNDiamonds100, ProductType.Consumable, new IDs {
            { PNDiamonds100, AppleAppStore.Name},
            { PNDiamonds100, GooglePlay.Name }
        });
        builder.AddProduct(PNDiamonds300, ProductType.Consumable, new IDs
        {
            { PNDiamonds300, AppleAppStore.Name},
            { PNDiamonds300, GooglePlay.Name }
        });
        builder.AddProduct(PNDiamonds750, ProductType.Consumable, new IDs
        {
            { PNDiamonds750, AppleAppStore.Name},
            { PNDiamonds750, GooglePlay.Name }
        });
        builder.AddProduct(PNDiamonds1500, ProductType.Consumable, new IDs
        {
            { PNDiamonds1500, AppleAppStore.Name},
            { PNDiamonds1500, GooglePlay.Name }
        });
        Debug.Log("IAPManager Init");

        // The result arrives asynchronously in OnInitialized or OnInitializeFailed, so
        // IsInitialized stays false until then.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return storeController != null && extensionProvider != null;
    }

    public void BuyRemoveAds(string className)
    {
        BuyProduct(PNRemoveAds, className);
    }

    public void Buy100Diamonds(string className)
    {
        BuyProduct(PNDiamonds100, className);
    }

    public void Buy300Diamonds(string className)
    {
        BuyProduct(PNDiamonds300, className);
    }

    public void Buy750Diamonds(string className)
    {
        BuyProduct(PNDiamonds750, className);
    }

    public void Buy1500Diamonds(string className)
    {
        BuyProduct(PNDiamonds1500, className);
    }

    /// <summary>
    /// When the store is not initialized or the product is unavailable, nothing is shown to the
    /// player; only a log line is written.
    /// </summary>
    void BuyProduct(string productName, string className)
    {
        this.className = className;
        if (IsInitialized())
        {
            Product product = storeController.products.WithID(productName);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The popup stays up until ProcessPurchase or OnPurchaseFailed hides it.
                LoadingPopup.ShowLoadingPopup();
                newPurchaseFlag = true;
                storeController.InitiatePurchase(product);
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

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        this.storeController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        this.extensionProvider = extensions;
    }

    /// <summary>
    /// Takes the currency of the first registered product as the store's currency. Returns false
    /// with an empty code before initialization or when no products exist.
    /// </summary>
    public bool GetIsoCurrencyCode(out string currencyCode)
    {
        if (storeController == null || storeController.products.all.Length == 0)
        {
            currencyCode = string.Empty;
            return false;
        }
        currencyCode = storeController.products.all[0].metadata.isoCurrencyCode;
        return true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Adds to the stored balance and saves before notifying listeners, so handlers already see the
    /// new total.
    /// </summary>
    private void BuyDiamonds(int number)
    {
        DataManager.Data.numberOfDiamonds += number;
        DataManager.Save();
        if (BuyDiamondsEvent != null)
        {
            BuyDiamondsEvent();
        }
    }

    /// <summary>
    /// Hides the popup first, since every path ends by returning Complete. An invalid receipt is
    /// also returned as Complete, so nothing is granted for it. For a valid receipt the product id
    /// picks the grant: remove_ads sets the flag and hides the banner, and a diamond pack adds its
    /// amount. Diamond analytics are sent every time, but remove_ads analytics only when
    /// newPurchaseFlag is set, so restored unlocks are not counted as sales.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        LoadingPopup.HideLoadingPopup();
        var productName = args.purchasedProduct.definition.id;
        var metaData = args.purchasedProduct.metadata;

        if (!ValidatePurchase(args))
        {
            Debug.LogError("Purchased validation unsuccesfull");
            AnalyticsWrapper.SendInvalidPurchase(productName);
            return PurchaseProcessingResult.Complete;
        }

        if (productName == PNRemoveAds)
        {
            DataManager.Data.adsRemoved = true;
            DataManager.Save();
            if (EventRemoveAds != null)
            {
                EventRemoveAds();
            }
            if (newPurchaseFlag)
            {
                AnalyticsWrapper.SendPurchaseEvent(productName, className, metaData);
            }
            AdsManager.Instance.HideBanner();
        }
        else if (productName == PNDiamonds100)
        {
            BuyDiamonds(100);
            AnalyticsWrapper.SendPurchaseEvent(productName, className, metaData);
        }
        else if (productName == PNDiamonds300)
        {
            BuyDiamonds(300);
            AnalyticsWrapper.SendPurchaseEvent(productName, className, metaData);
        }
        else if (productName == PNDiamonds750)
        {
            BuyDiamonds(750);
            AnalyticsWrapper.SendPurchaseEvent(productName, className, metaData);
        }
        else if (productName == PNDiamonds1500)
        {
            BuyDiamonds(1500);
            AnalyticsWrapper.SendPurchaseEvent(productName, className, metaData);
        }

        /* AMR track purchase */
        Debug.Log("AMR: Android Track Purchase");
        // Called for every validated purchase, including a restored remove_ads.
        AMR.AMRSDK.trackPurchaseForAndroid(args.purchasedProduct.receipt, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);

        newPurchaseFlag = false;

        return PurchaseProcessingResult.Complete;
    }

    private bool ValidatePurchase(PurchaseEventArgs args)
    {
        return ValidateReceipt(args.purchasedProduct.receipt);
    }

    /// <summary>
    /// The validator checks the receipt against the Google Play and Apple tangle data and this
    /// app's identifier. Validate throws IAPSecurityException for a receipt that fails, and that
    /// exception becomes false. Other exception types are not caught here.
    /// </summary>
    private bool ValidateReceipt(string receipt)
    {
        var validPurchase = true;
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.identifier);
        try
        {
            var result = validator.Validate(receipt);

            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;

        }
        return validPurchase;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        LoadingPopup.HideLoadingPopup();
        newPurchaseFlag = false;

        // A DuplicateTransaction for remove_ads with a valid receipt is treated as already owned,
        // so the unlock is applied as in ProcessPurchase but without analytics.
        if (failureReason == PurchaseFailureReason.DuplicateTransaction && product.definition.id == PNRemoveAds
            && product.hasReceipt && ValidateReceipt(product.receipt))
        {
            DataManager.Data.adsRemoved = true;
            AdsManager.Instance.HideBanner();
            DataManager.Save();
            if (EventRemoveAds != null)
            {
                EventRemoveAds();
            }
        }

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Returns the store's localized price text, or an empty string before the controller exists.
    /// </summary>
    public string GetProductPrice(string productName)
    {
        if(storeController != null)
        {
            return storeController.products.WithID(productName).metadata.localizedPriceString;
        }
        return string.Empty;
    }
}
