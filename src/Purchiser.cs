using UnityEngine;
using System;
using UnityEngine.Purchasing;

/// <summary>
/// Sets up Unity Purchasing and receives its IStoreListener callbacks. The controller and extension
/// references are static, so every Purchiser instance shares one connection.
/// </summary>
public class Purchiser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// Picks the pack that BuyConsumable buys. Only 0, 1000, 10000, 25000 and 50000 map to a
    /// product; any other value buys nothing and logs nothing. The default 0 buys the consumable0
    /// pack.
    /// </summary>
    public int value=0;

#region Product ID
    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    
    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store. Except, for illustration purposes, the 
    // kProductIDSubscription - it has custom Apple and Google identifiers. We declare their store-
    // specific mapping to Unity Purchasing's AddProduct, below.
    private static string kProductIDConsumable0 = "consumable0";
    /// <summary>
    /// BuyProductID looks products up by these general identifiers, and ProcessPurchase matches on
    /// them too, with an ordinal (case-sensitive) comparison. A rename has to change both sides.
    /// </summary>
    private static string kProductIDConsumable = "consumable";
    private static string kProductIDConsumable1 = "consumable1";
    private static string kProductIDConsumable2 = "consumable2";
    private static string kProductIDConsumable3 = "consumable3";
    private static string kProductIDNonConsumable   = "nonconsumable";
    private static string kProductIDSubscription    = "subscription";

    // Apple App Store-specific product identifiers for the consumable, non-consumable, and subscription products.
    private static string kProductNameAppleConsumable0 = "com.Garsanor.tanksgame.services.purchasing.consumable";
    private static string kProductNameAppleConsumable  = "com.Garsanor.tanksgame.services.purchasing.consumable";
    private static string kProductNameAppleConsumable1 = "com.Garsanor.tanksgame.services.purchasing.consumable";
    private static string kProductNameAppleConsumable2 = "com.Garsanor.tanksgame.services.purchasing.consumable";
    private static string kProductNameAppleConsumable3 = "com.Garsanor.tanksgame.services.purchasing.consumable";
    private static string kProductNameAppleNonConsumable = "com.Garsanor.tanksgame.services.purchasing.nonconsumable";
    private static string kProductNameAppleSubscription  = "com.Garsanor.tanksgame.services.purchasing.subscription";

    // Google Play Store-specific product identifiers for the consumable, non-consumable, and subscription products.
    private static string kProductNameGooglePlayConsumable0 = "starterkit";
    private static string kProductNameGooglePlayConsumable  = "1000gold";
    private static string kProductNameGooglePlayConsumable1 = "10000_gold";
    private static string kProductNameGooglePlayConsumable2 = "25000gold";
    private static string kProductNameGooglePlayConsumable3 = "50000gold";
    private static string kProductNameGooglePlayNonConsumable = "com.Garsanor.tanksgame.services.purchasing.nonconsumable";
    private static string kProductNameGooglePlaySubscription  = "com.Garsanor.tanksgame.services.purchasing.subscription";
#endregion

    /// <summary>
    /// The references are static, so a later instance finds them already set and does not configure
    /// the store again.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Returns at once once both references are set. Otherwise it registers all seven products and
    /// starts the asynchronous set-up. IsInitialized only turns true when OnInitialized runs, not
    /// when this method returns.
    /// </summary>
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

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        
        builder.AddProduct(kProductIDConsumable0, ProductType.Consumable, new IDs(){
				{ kProductNameAppleConsumable0, AppleAppStore.Name },
				{ kProductNameGooglePlayConsumable0, GooglePlay.Name },
			});
        // The first argument is the key used by every purchase and grant. The IDs map only decides
        // which store-specific id each store receives for that key.
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable, new IDs(){
				{ kProductNameAppleConsumable, AppleAppStore.Name },
				{ kProductNameGooglePlayConsumable, GooglePlay.Name },
			});
        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable, new IDs(){
				{ kProductNameAppleConsumable1, AppleAppStore.Name },
				{ kProductNameGooglePlayConsumable1, GooglePlay.Name },
			});
        builder.AddProduct(kProductIDConsumable2, ProductType.Consumable, new IDs(){
				{ kProductNameAppleConsumable2, AppleAppStore.Name },
				{ kProductNameGooglePlayConsumable2, GooglePlay.Name },
			});
        builder.AddProduct(kProductIDConsumable3, ProductType.Consumable, new IDs(){
				{ kProductNameAppleConsumable3, AppleAppStore.Name },
				{ kProductNameGooglePlayConsumable3, GooglePlay.Name },
			});
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable, new IDs(){
            { kProductNameAppleNonConsumable, AppleAppStore.Name },
            { kProductNameGooglePlayNonConsumable, GooglePlay.Name },
        });
			
			
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// OnInitialized sets both references together. If either is null, set-up is still running or
    /// has failed.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	/// <summary>
	/// Maps value to a pack: 1000 buys consumable, 10000 buys consumable1, 25000 buys consumable2,
	/// 50000 buys consumable3 and 0 buys consumable0. These values match the gold that
	/// ProcessPurchase grants for each pack.
	/// </summary>
	public void BuyConsumable()
	{
        switch(value)
        {
            case 1000:
                BuyProductID(kProductIDConsumable);
                break;
            case 10000:
                BuyProductID(kProductIDConsumable1);
                break;
            case 25000:
                BuyProductID(kProductIDConsumable2);
                break;
            case 50000:
                BuyProductID(kProductIDConsumable3);
                break;
            // Because 0 is also the field default, a button left unconfigured buys the consumable0
            // pack.
            case 0:
                BuyProductID(kProductIDConsumable0);
                break;
        }
		
		// ... buy a consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
	}

    public void BuyMoney1()
    {
    }
    public void BuyMoney2()
    {
    }
    public void BuyMoney3()
    {
    }

    public void BuyMoney4()
    {
    }


    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        // Notice how we use the general product identifier in spite of this ID being mapped to
        // custom store-specific identifiers above.
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// This method never reports a result to the caller. A missing product, a product not available
    /// on this store, no set-up, or an exception only produce a log line. The outcome arrives later
    /// through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try{
        if (IsInitialized())
        {   
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
        }catch(Exception e){
                // The catch keeps an exception from the lookup or from InitiatePurchase inside
                // this method, so a UI click handler that calls it does not throw.
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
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
            // RestorePurchases needs the extension provider, which exists only after OnInitialized
            // has run.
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


    /// <summary>
    /// Set-up is not retried. IsInitialized stays false, so every later purchase or restore only
    /// logs "Not initialized" until InitializePurchasing is called again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    private static Action<bool> rx;


    /// <summary>
    /// Runs once for each purchase, and for each purchase restored. Returning Complete tells Unity
    /// Purchasing the purchase is finished, so it is not delivered again on a later launch.
    /// Whatever is granted here therefore has to be enough on its own.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable0, StringComparison.Ordinal))
        {
            // A consumable product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The consumable0 pack adds 1000 gold, calls BuyTank(2), calls SetWeapon(n, 5) for n =
            // 1 to 4, and stores "noads" = 1 in PlayerPrefs.
            Player.gold += 1000;
            Player.BuyTank(2);
            Player.SetWeapon(1, 5);
            Player.SetWeapon(2, 5);
            Player.SetWeapon(3, 5);
            Player.SetWeapon(4, 5);
            PlayerPrefs.SetInt("noads", 1);
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            // A consumable product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The gold added by each pack equals the value that selects it in BuyConsumable. For
            // example, value 25000 buys consumable2, which adds 25000.
            Player.gold += 1000;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal))
        {
            // A consumable product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Player.gold += 10000;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal))
        {
            // A consumable product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Player.gold += 25000;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3, StringComparison.Ordinal))
        {
            // A consumable product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Player.gold += 50000;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            // A non-consumable product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else 
        {
            // An unknown product still falls through to Complete, so it is finished without
            // granting anything.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// This logs the store-specific id, not the general id used elsewhere, so the text differs
    /// between Apple and Google Play.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
