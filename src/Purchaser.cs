using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener. Ownership is mirrored into the PlayerPrefs keys Car1, Car2 and removeAd, and
/// TruckScript reads the same Car keys to unlock cars.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    //There product id's should match with the sku's in google play console and product ids in app store connect.
    public static string gun1Key = "com.fg.police.robot1";
    public static string gun2Key = "com.fg.police.robot2";

    //Remove Ad
    public static string removeAdKey = "com.fg.remove_ad";

    /// <summary>
    /// Static, so the controller outlives this object. A later Start skips initialising again once
    /// it is set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    //Available product ids.
    private string[] keysList = { "com.fg.police.robot1", "com.fg.police.robot2" };

    public GameObject[] gunLockImage;


    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(gun1Key, ProductType.NonConsumable);
            builder.AddProduct(gun2Key, ProductType.NonConsumable);
            builder.AddProduct(removeAdKey, ProductType.NonConsumable);
            // Initialisation is asynchronous. The result arrives later through OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        // This first pass uses only saved PlayerPrefs. OnInitialized refreshes the locks again
        // after copying receipts.
        gunLock();
    }

    /// <summary>
    /// gunLockImage[i] is the lock for gun i+1. ProcessPurchase also calls lockCode(1) and
    /// lockCode(2) directly, so the array needs at least two entries.
    /// </summary>
    void gunLock() {

        for (int i = 0; i < gunLockImage.Length; i++) {
            lockCode(i + 1);
        }

    }

    void lockCode(int gun) {
       
        // A missing key reads as "no", so a gun stays locked until "yes" is stored.
        if (PlayerPrefs.GetString("Car" + gun, "no").Equals("yes"))
        {
            gunLockImage[gun-1].SetActive(false);
        }
        else
        {
            gunLockImage[gun-1].SetActive(true);
        }
    
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyGun(int gunIndex)
    {
        // Only indexes 1 and 2 start a purchase. Any other value does nothing.
        if (gunIndex == 1)
        {
            BuyProductID(gun1Key);
            
        }

        if (gunIndex == 2)
        {
            BuyProductID(gun2Key);
        }
    }

    /// <summary>
    /// Restores non-consumable ownership from receipts. It only ever writes "yes" and never clears
    /// a flag.
    /// </summary>
    void checkProductPurchase() {
        if (IsInitialized())
        {
            for (int i = 0; i < keysList.Length; i++)
            {
                if (m_StoreController.products.WithID(keysList[i]).hasReceipt == true)
                {
                    PlayerPrefs.SetString("Car" + (i + 1), "yes");
                }

                //remove ad
                if (m_StoreController.products.WithID(removeAdKey).hasReceipt == true)
                {
                    PlayerPrefs.SetString("removeAd", "yes");
                }

            }

        }
    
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


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Receipts must be copied to PlayerPrefs before the locks are refreshed from them.
        checkProductPurchase();
        gunLock();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returning Complete tells the store the item was delivered, so the unlock is written to
    /// PlayerPrefs first.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
            if (String.Equals(args.purchasedProduct.definition.id, gun1Key, StringComparison.Ordinal))
            {
                PlayerPrefs.SetString("Car" + 1, "yes");
                lockCode(1);
            }

            if (String.Equals(args.purchasedProduct.definition.id, gun2Key, StringComparison.Ordinal))
            {
                PlayerPrefs.SetString("Car" + 2, "yes");
                lockCode(2);
            }

            if (String.Equals(args.purchasedProduct.definition.id, removeAdKey, StringComparison.Ordinal))
            {
                PlayerPrefs.SetString("removeAd", "yes");
                
            }			

            return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId, failureReason));
    }
}
