using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so the store connection outlives this component, and later instances skip
    /// initializing again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

	private static string kProductID_Android_NoAds = "tg001";

	private static string kProductID_Ios_NoAds = "pf002";

	private static string kProductIDNoAds = string.Empty;

    void Start()
    {
		// Must be set before InitializePurchasing, which registers this ID with the store.
		kProductIDNoAds = kProductID_Android_NoAds;
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Calls after a successful initialization do nothing.
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// The single product is non-consumable, so the store keeps it and it can be restored.
		builder.AddProduct(kProductIDNoAds, ProductType.NonConsumable);

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER");

        // The answer arrives later in OnInitialized or OnInitializeFailed. Until then, buying and
        // restoring only log.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
		
		
    public void BuyNoAds()
    {
		// Cleared before the purchase starts, whatever the store answers afterwards.
		UseCBManager.adInterstitialFlag = false;
		this.BuyProductID(kProductIDNoAds);
    }


    private void BuyProductID(string productId)
    {
		// Requests the interstitial lock before the store can take the app to the background.
		GlobalData.SendLockNextInterstitial();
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


    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

		// The restore dialog opens on every platform, including those where restoring only logs.
		DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.Restore), false, string.Empty);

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
            // ... we are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

	#region  INTERFACE_FUNCTIONS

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


    /// <summary>
    /// Called for new purchases and restores alike. Returns Complete for every product, so the
    /// store does not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		// Ordinal comparison, so IDs must match exactly, case included.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDNoAds,
			StringComparison.Ordinal)){
			// The product identifier for the NonConsumable product has been purchased.
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// Unlocking no-ads also removes a banner that is already showing.
			GlobalData.SetNoAds(true);
			if (GlobalData.bannerView != null){
				GlobalData.bannerView.Destroy();
			}
		}

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Only logs. Nothing is reported to the user.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

	#endregion

	/// <summary>
	/// Index 0 is the no-ads product, the only one registered.
	/// </summary>
	public void TextSetPriceNoAds(Transform obj){
		TextSetPrice(0,obj);
	}
	/// <summary>
	/// id indexes the controller's product list in its order. Purchasing must be initialized and
	/// hold more than id products.
	/// </summary>
	private void TextSetPrice(int id,Transform obj){
		System.Collections.Generic.List<string> priceList = new System.Collections.Generic.List<string>();
		foreach (var product in m_StoreController.products.all){
			priceList.Add(product.metadata.localizedPriceString);
		}
		obj.GetComponent<UnityEngine.UI.Text>().text = priceList[id];
	}
}
