/*
 * Handles in-app purchases for a Unity game on the Google or Amazon store, chosen by
 * GameConstants.app_platform. On Amazon, enabling the component subscribes to AmazonIAPManager
 * events and asks for prices of the StoreItem assets under Resources; the finished-data event
 * fills a product-to-price map that GetPriceForProductID reads. StartPurchase stores the item and
 * callbacks in fields that the later event handlers read, and it needs sdkOnline to have been set
 * by an SDK event first. A successful purchase logs stats, builds currency amounts from the item
 * type, reports it through FLIPHandler and then calls the success callback, except for Google
 * consumables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseManager : MonoBehaviour
{
    public delegate void OnPricesUpdated();
    public delegate void OnPurchaseSuccessfull();
    public delegate void OnPurchaseCancel();
    
    private bool purchaseFailed;
    private bool purchaseCancelled;
    private bool productRecieved;

    /// <summary>
    /// Callbacks for the current request; each RequestProductList or StartPurchase call replaces
    /// them.
    /// </summary>
    OnPricesUpdated pricesUpdatedDelegate;
    OnPurchaseSuccessfull purchaseSuccessfullDelegate;
    OnPurchaseCancel purchaseCanceledDelegate;

    private StoreItem currentStoreItem;
    
    public GenericDialog dialog;
    /// <summary>
    /// When not null, this is logged as the purchase origin instead of StorePopupManager.origin.
    /// </summary>
    public static string directOrigin;

    /// <summary>
    /// Set in Awake, so the most recently awakened component wins.
    /// </summary>
    public static InAppPurchaseManager instance;
    /// <summary>
    /// Set true by onSdkAvailableEvent or billingSupportedEvent and false by
    /// billingNotSupportedEvent; StartPurchase refuses to run while it is false.
    /// </summary>
    protected bool sdkOnline;
	
    public float purchaseTimeOut = 25.0f;

    /// <summary>
    /// Starts from the constant; on Amazon it is replaced by the SDK's test-mode flag before being
    /// passed to the purchase reports.
    /// </summary>
    protected bool isSandboxed = GameConstants.GOOGLE_STORE_IS_SANDBOXED;

    /// <summary>
    /// Null until onGetUserIdResponseEvent arrives, and passed as is to the Amazon report.
    /// </summary>
    protected string amazonUser;

    /// <summary>
    /// Store SKU to price text, filled only from Amazon item data.
    /// </summary>
    Dictionary<string, string> productIdToPrice = new Dictionary<string, string>();

    void Awake()
    {
        instance = this;
    }
    
    /// <summary>
    /// For Amazon IAP initialization.
    /// </summary>
    void OnEnable()
    {
        // These checks need an exact match, while StartPurchase uses Contains.
        if("Google" == GameConstants.app_platform)
        {
        }
        else if ("Amazon" == GameConstants.app_platform)
        {
            AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
            AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
            AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
            AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
            AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
            AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
            // Passing null means the prices are stored with no refresh callback.
            RequestProductList(null);
		}
	}
	
    void OnDisable()
    {
        if ("Google" == GameConstants.app_platform)
        {
        }
        else if ("Amazon" == GameConstants.app_platform)
        {
            // Mirrors the subscriptions in OnEnable so the static events stop calling this
            // component once it is disabled.
            AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
            AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
            AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
            AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
            AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
            AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
        }
    }

    void OnApplicationQuit()
    {
        if ("Google" == GameConstants.app_platform)
        {
        }
    }

    /// <summary>
    /// Collects appleProductId from both Products and ProductBundles assets; that id is also the
    /// SKU sent to Amazon.
    /// </summary>
    void RequestProductList( OnPricesUpdated del )
    {
        pricesUpdatedDelegate = del;
        List<string> productIDs = new List<string>();

        Object[] objects = Resources.LoadAll("Products", typeof(StoreItem));
        foreach (Object o in objects)
        {
            StoreItem item = (StoreItem)o;
            
            // Skip entries that we don't need to query store for.
            if (item.usesInGameCurrency || string.IsNullOrEmpty(item.appleProductId))
            {
                continue;
            }
            productIDs.Add(item.appleProductId);
        }
        Object[] productBundleObjects = Resources.LoadAll("ProductBundles", typeof(StoreItem));
        foreach (Object o in productBundleObjects)
        {
            StoreItem item = (StoreItem)o;

            // Skip entries that we don't need to query store for.
            if (item.usesInGameCurrency || string.IsNullOrEmpty(item.appleProductId))
            {
                continue;
            }
            productIDs.Add(item.appleProductId);
        }

        // Only Amazon sends the request; on other platforms the collected list is dropped.
        if("Amazon".Equals(GameConstants.app_platform))
        {
            AmazonIAP.initiateItemDataRequest(productIDs.ToArray());
        }
    }

    /// <summary>
    /// Returns an empty string for unknown ids, for example before item data arrives or after a
    /// failed request has cleared the map.
    /// </summary>
    public string GetPriceForProductID( string prodId )
    {
        if( productIdToPrice.ContainsKey( prodId ) )
        {
            return productIdToPrice[prodId];
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Depends on currentStoreItem and purchaseSuccessfullDelegate having been set by
    /// StartPurchase.
    /// </summary>
    public void PurchaseSuccessful(string productIdentifier, string receipt, string signedData = null) 
    {
        // The float is truncated, e.g. 12.9 becomes 12, before ToRange turns it into a bucket
        // label.
        int totalCollected = (int)KeychainPrefs.GetFloat("totalCollected");

        StatsTracking.logEvent("Currency Purchase", new string[] { "productID", "origin", "gems earned to date", "bucks earned to date" },
            new string[] { productIdentifier, directOrigin == null ? StorePopupManager.origin : directOrigin, StatsTracking.ToRange(totalCollected, StatsTracking.rangesExponentialish), KeychainPrefs.GetInt("totalBucksCollected", 0).ToString() });
        StatsTracking.CommitLogTransaction();
		
        // Stays null for other item types and for consumable types other than Bucks and Coins.
        FLIPCurrencyValues currencyValues = null;
        if (currentStoreItem is ConsumableItem)
        {
            ConsumableItem item = currentStoreItem as ConsumableItem;

            UtilScript.Log("Purchase successful, consumable " + item.productKey + ", (consumableType: " + item.consumableType + ") which give player " + item.numberOfConsumables + " units");
            if (item.consumableType == InventoryManager.ComsumableType.Bucks)
            {
				currencyValues = new FLIPCurrencyValues((int)InventoryManager.CurrencyType.Bucks, item.numberOfConsumables);
			}
            else if (item.consumableType == InventoryManager.ComsumableType.Coins)
            {
				currencyValues = new FLIPCurrencyValues((int)InventoryManager.CurrencyType.Coins, item.numberOfConsumables);
			}
		}
		else if( currentStoreItem is ProductBundle )
        {
			ProductBundle item = currentStoreItem as ProductBundle;
			// A bundle grants both currencies at once.
			currencyValues = new FLIPCurrencyValues();
			currencyValues.SetAmount( (int)InventoryManager.CurrencyType.Bucks, item.premiumCurrencyAmount);
			currencyValues.SetAmount( (int)InventoryManager.CurrencyType.Coins, item.softCurrencyAmount);
		}
		
		if ("Google" == GameConstants.app_platform)
        {
			if(currentStoreItem is ConsumableItem)
            {	
				// Google Inapp products are handled differently - purchases must first be consumed before player gets currency.
			}
            else
            {			
				try
                {
					// A failed report is only logged, so the flow still reaches the success
					// callback below.
					FLIPHandler.ReportGoogleInappPurchase(currentStoreItem.googleProductId, signedData, receipt, currencyValues, GetPrice(currentStoreItem.googleProductId), isSandboxed);
				}
                catch
                {
                    UtilScript.LogError("FAILED TO REPORT GOOGLE IN APP PURCHASE");
				}
			}
		}
        else if("Amazon" == GameConstants.app_platform)
        {
			// Empty if no price was received for this SKU.
			string price = GetPriceForProductID( currentStoreItem.appleProductId );
			FLIPHandler.ReportAmazonInappPurchase(currentStoreItem.appleProductId, receipt, currencyValues, amazonUser, price, isSandboxed);
        }

        // Google consumables skip the callback here, because they give currency only after being
        // consumed.
        if ("Google" == GameConstants.app_platform && currentStoreItem is ConsumableItem)
        {
        }
        else
        {
            purchaseSuccessfullDelegate();
        }
    }
    
    /// <summary>
    /// The fields are assigned before the checks, so even a rejected call replaces the previous
    /// item and callbacks. A null cancelDel is allowed, since purchaseFailedEvent checks for it.
    /// </summary>
    public void StartPurchase(StoreItem storeItem, OnPurchaseSuccessfull successDel, OnPurchaseCancel cancelDel, string origin = null)
    {
        currentStoreItem = storeItem;
        purchaseSuccessfullDelegate = successDel;
        purchaseCanceledDelegate = cancelDel;
            
        if (purchaseSuccessfullDelegate == null)
        {
            UtilScript.LogError("Purchase Successfull Delegate not set, can't complete purchase");
            return;
        }
		
		if( !sdkOnline )
        {
            UtilScript.LogError("IAP SDK reports store is offline...No purchase for you");
            return;
		}
		
		// On Google nothing is sent from here.
		if( GameConstants.app_platform.Contains( "Google" ) )
        {
		}
        else if(GameConstants.app_platform.Contains("Amazon"))
        {
            AmazonIAP.initiatePurchaseRequest(storeItem.appleProductId);
		}
    }
    
    private void itemDataRequestFailedEvent()
    {
        // Emptying the map makes every price lookup return an empty string.
        productIdToPrice.Clear();
    }
    
    private void itemDataRequestFinishedEvent(List<string> unavailableSkus, List<AmazonItem> availableItems)
    {
        productIdToPrice.Clear();

        foreach (AmazonItem amazonItem in availableItems)
        {
            // Get the price.
            string price = amazonItem.price;
            
            // Dictionary.Add throws if the same SKU appears twice in one response.
            productIdToPrice.Add( amazonItem.sku, price );			
        }

        // Null when the request came from OnEnable.
        if( pricesUpdatedDelegate != null )
        { 
            // Send back message to store to refresh itself.
           pricesUpdatedDelegate();
        }
    }
    
    private void purchaseFailedEvent(string reason) 
    {
        // A failure and a cancel both go through the same cancel callback.
        if (purchaseCanceledDelegate != null)
        {
            purchaseCanceledDelegate();
        }

        UtilScript.Log("purchaseFailedEvent: " + reason);
    }
    
    private void purchaseSuccessfulEvent(AmazonReceipt receipt)
    {
        // The Amazon SKU is used as the product id and the token as the receipt; signedData stays
        // null.
        PurchaseSuccessful(receipt.sku, receipt.token);
    }

    #region Android - Google
    private void googleVerifiedEvent(string signedData, string signature)
    {
        UtilScript.Log("google verified:"+ signedData);
    }

    #endregion

    #region Android - Google
    private void googlePurchaseSuccessful()
    {
    }
    
    private void googleConsumeSuccessful()
    {
    }
    
    private void googleConsumeFailed(string reason)
    {
        UtilScript.Log("google consume failed: "+ reason);
    }
    
    private void billingSupportedEvent()
    {
        UtilScript.Log("google billing supported, starting inventory query");

        // Marks the store usable, then gathers Google ids of at least two characters from
        // StoreManager's product list.
        sdkOnline = true;
        Dictionary<string, StoreItem> products = StoreManager.instance.GetProductList();
        List<string> availableGooglePurchaseIds = new List<string>();
        foreach( StoreItem item in products.Values)
        {
            if( null != item.googleProductId && item.googleProductId.Length > 1)
            {
                availableGooglePurchaseIds.Add(item.googleProductId);
            }
        }
    }
    
    private void billingNotSupportedEvent(string reason)
    {
        UtilScript.LogError("GOOGLE BILLING NOT SUPPORTED - " + reason);
        // From here on, StartPurchase rejects every purchase until billing is reported as
        // supported again.
        sdkOnline = false;
    }
    
    private void googleQueryInventorySuccess()
    {
    }

    private string GetPrice(string productId)
    {
        // Always returns null, so the Google report gets no price.
        return null;
    }

    private IEnumerator ConsumeItems( List<StoreItem> items )
    {
        foreach(StoreItem item in items )
        {
            // Waits for the end of one frame per item, so n items take n frames.
            yield return new WaitForEndOfFrame();
        }
    }
    
    private void googleQueryInventoryFailed(string reason)
    {
        UtilScript.Log("google query inventory failed: "+ reason);
    }
    #endregion
       
    #region Amzon

    private void onSdkAvailableEvent(bool isTestMode)
    {
        sdkOnline = true;
        UtilScript.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
        // The sandbox flag follows the SDK's own test mode rather than the constant.
        isSandboxed = isTestMode;
        // The user id is requested only after the SDK is available; its response sets amazonUser.
        AmazonIAP.initiateGetUserIdRequest();
    }
    
    private void onGetUserIdResponseEvent(string userId)
    {
        UtilScript.Log("onGetUserIdResponseEvent. userId: " + userId);
        amazonUser = userId;
    }

    #endregion
}
