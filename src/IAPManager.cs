using System;
using System.Collections.Generic;
using UnityEngine;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    // General product identifier for the non-consumable "no ads" product.
    // Use this handle in the code to reference which product to purchase.
    public static string PRODUCT_NO_ADS_100 = "noads";
    // Apple App Store-specific product identifier.
    private static string kProductNameApple = "com.prilabex.nolimitracer"; 

    // Google Play Store-specific product identifier.
    private static string kProductNameGooglePlay = "com.prilabex.nolimitracer"; 

    // Cached Unity Purchasing structure, reused between InitializePurchasing() calls.
    public static IStoreController m_StoreController;

    // Cached Unity Purchasing-implemented platform-specific store extension.
    private static IExtensionProvider m_StoreExtensionProvider;

    public static int noads {
        get { return PlayerPrefs.GetInt ("noads", 0); }
        set { PlayerPrefs.SetInt ("noads", value); }
    }

    private void Awake()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());



        builder.AddProduct(PRODUCT_NO_ADS_100, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }



    public void BuyNoAds()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_NO_ADS_100);
    }
        
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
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
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        var validPurchase = false;

        
        string productReceipttransactionID = "0";
        string googlepurchaseState = "0";
        string googlepurchaseToken = "0";


        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.

        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(),
            UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.identifier);

        try {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt in result) {


                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
                productReceipttransactionID = productReceipt.transactionID;


                UnityEngine.Purchasing.Security.GooglePlayReceipt google = productReceipt as UnityEngine.Purchasing.Security.GooglePlayReceipt;
                if (null != google) {
                    Debug.Log(google.purchaseState);
                    Debug.Log(google.purchaseToken);


                    googlepurchaseState = google.purchaseState.ToString();
                    googlepurchaseToken = google.purchaseToken;


                    validPurchase = true;

                }

                UnityEngine.Purchasing.Security.AppleInAppPurchaseReceipt apple = productReceipt as UnityEngine.Purchasing.Security.AppleInAppPurchaseReceipt;
                if (null != apple) {
                    Debug.Log(apple.originalTransactionIdentifier);
                    Debug.Log(apple.subscriptionExpirationDate);
                    Debug.Log(apple.cancellationDate);
                    Debug.Log(apple.quantity);
                    validPurchase = true;
                }
            }


        }


        catch (UnityEngine.Purchasing.Security.IAPSecurityException) {
            Debug.Log("Invalid receipt, not unlocking content");
            Facebook.Unity.FB.LogAppEvent("IAPSecurityException");
            validPurchase = false;
        }

        if (validPurchase) {
            



            // Unlock the appropriate content here.
            if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS_100, System.StringComparison.Ordinal))
            {

                buy(args, productReceipttransactionID, googlepurchaseState, googlepurchaseToken);


            }
            // Or ... an unknown product has been purchased by this user. Fill in additional products here....
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
        }
        else {
            Facebook.Unity.FB.LogAppEvent("validPurchase=false");
        }


        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }


    void buy(PurchaseEventArgs args, string productReceipttransactionID, string googlepurchaseState, string googlepurchaseToken)
    {

        Debug.Log(string.Format("ProcessPurchase: PASS. PRODUCT_NO_ADS", args.purchasedProduct.definition.id));
        noads = 1;
        GameManager.NoAdsButton.SetActive(false);
        GameManager.NoAdsButton2.SetActive(false);

        AppodealAds.Unity.Api.Appodeal.hide(AppodealAds.Unity.Api.Appodeal.BANNER);

        var parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "Purchase";
        parameters["Receipt"] = args.purchasedProduct.receipt;
        parameters["TransationID"] = args.purchasedProduct.transactionID;
        parameters["productReceipttransactionID"] = productReceipttransactionID;

        Facebook.Unity.FB.LogAppEvent("fb_mobile_purchase", null, parameters);
    }
}
