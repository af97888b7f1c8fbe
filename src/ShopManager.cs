/*
 * Keeps the game's in-app store catalogue and drives purchases and restores through the static
 * LLStoreManager. The inspector lists are merged once into a cached StoreItems list, from which
 * the product, consumable and subscription ID lists are built. Start initializes the store,
 * registers those IDs and the developer payload, and requests product data. Store callbacks then
 * mark items as received, settle the pending purchases in currentPurchaseStoreItems, send purchase
 * analytics and raise OnPurchaseSuccessful. A restore sets _activeRestore, so every success
 * reported before OnRestoreComplete counts as restored.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using BestHTTP;
using System;


public class ShopManager : SingletonMonoBehaviour<ShopManager> 
{	
	private static string SERVER_URI_FOR_PURCHASE_MESSAGE = "https://purchases-api.example/stable/ios-client-data";
    private const int SUCCESS_RESPONSE_CODE = 200;
    private const string APP_STORE_ID = "YOUR_APP_STORE_ID";

	[SerializeField]
	private List<StoreItem> _storeItemsOffers = new List<StoreItem>();
	[SerializeField]
	private List<StoreItemOffer> _storeItemsOffersSale = new List<StoreItemOffer>();
    [SerializeField]
    private List<StoreItemOffer> _storeItemsOffersFullPrice = new List<StoreItemOffer>();
    [SerializeField]
	private List<StoreItemUpgrade> _storeItemsUpgrade = new List<StoreItemUpgrade>();
	[SerializeField]
	private List<StoreItemBooster> _storeItemsBooster = new List<StoreItemBooster>();

    [NonSerialized]
    private List<StoreItem> _storeItems;

    [NonSerialized]
	private List<string> _storeItemsIDs;
    
	[NonSerialized]
	private List<string> _consumableItemsIDs;
	
    [NonSerialized]
	private List<string> _subscriptionItemsIDs;

    /// <summary>
    /// Purchases that have been started and are waiting for a store answer. An item is added in
    /// PurchaseStoreProduct and removed by NotifyOfPurchaseSuccessful or
    /// LLStoreManager_OnPurchaseFailed.
    /// </summary>
    private List<StoreItem> currentPurchaseStoreItems = new List<StoreItem>();

    int checkTimeout = 8;

    /// <summary>
    /// The callback used when making a restore purchases request
    /// </summary>
    Action<bool> _restoreCallback;

    /// <summary>
    /// When Restore purchases is called this is true. Once the request is complete it gets set to false.
    /// </summary>
    bool _activeRestore;

	/// <summary>
	/// Raised after the item's PurchaseComplete has run, for both store success callbacks and for
	/// restored items.
	/// </summary>
	public static event Action<StoreItem> OnPurchaseSuccessful;
    /// <summary>
    /// Raised once for each subscription item the first time its product data arrives as valid.
    /// </summary>
    public static event Action OnSubscriptionReceivedAndroid;

    #region Getters

	/// <summary>
	/// Built on first access and cached; items added to the inspector lists later are not picked
	/// up. The order is offers, sale, full price, upgrades, then boosters, and lookups that take
	/// the first match rely on this order.
	/// </summary>
	public List<StoreItem> StoreItems
    {
		get
        {
			if (_storeItems == null)
            {
				_storeItems = new List<StoreItem>();
   
				for (int i = 0; i < _storeItemsOffers.Count; i++)
                {
					_storeItems.Add(_storeItemsOffers[i]);
				}

				for (int i = 0; i < _storeItemsOffersSale.Count; i++)
                {
					_storeItems.Add(_storeItemsOffersSale[i]);
				}

                for (int i = 0; i < _storeItemsOffersFullPrice.Count; i++)
                {
                    _storeItems.Add(_storeItemsOffersFullPrice[i]);
                }

                for (int i = 0, count = _storeItemsUpgrade.Count; i < count; i++)
                {
					_storeItems.Add(_storeItemsUpgrade[i]);
				}			

				for (int i = 0, count = _storeItemsBooster.Count; i < count; i++)
                {
					_storeItems.Add(_storeItemsBooster[i]);
				}
			}

			return _storeItems;
		}
	}

	/// <summary>
	/// Holds each bundle ID once. If the same bundle ID is on both a sale and a full-price item, it
	/// is requested only once. This is the list sent to RequestProducts.
	/// </summary>
	public List<string> StoreItemsIDs
    {
		get
        {
			if (_storeItemsIDs == null)
            {
				_storeItemsIDs = new List<string>();

				for (int i = 0; i < StoreItems.Count; i++)
                {
					if (_storeItemsIDs != null && !_storeItemsIDs.Contains(StoreItems[i].BundleShopItemID))
                    {
						_storeItemsIDs.Add(StoreItems[i].BundleShopItemID);
					}
				}
			}

			return _storeItemsIDs;
		}
	}

	/// <summary>
	/// Unlike StoreItemsIDs, this list is not de-duplicated. It is cached after its first build,
	/// like the other ID lists.
	/// </summary>
	public List<string> ConsumableItemsIDs
    {
		get
        {
			if (_consumableItemsIDs == null)
            {
				_consumableItemsIDs = new List<string>();

				foreach (StoreItem shopItem in StoreItems)
                {
					if (shopItem.IsConsumable)
                    {
						_consumableItemsIDs.Add(shopItem.BundleShopItemID);
					}
				}
			}

			return _consumableItemsIDs;
		}
	}

	/// <summary>
	/// Collects IDs by runtime type, so any StoreItemOfferSubscription in any of the five lists
	/// counts.
	/// </summary>
	public List<string> SubscriptionItemsIDs
    {
		get
        {
			if (_subscriptionItemsIDs == null)
            {
				_subscriptionItemsIDs = new List<string>();

				foreach (StoreItem shopItem in StoreItems)
                {
					if (shopItem is StoreItemOfferSubscription)
                    {
						_subscriptionItemsIDs.Add(shopItem.BundleShopItemID);
					}
				}
			}

			return _subscriptionItemsIDs;
		}
	}

	public bool IsTrialDidntLoaded
    {set;get;}

    string advertisingId = string.Empty;
	/// <summary>
	/// Null assignments are ignored, so the value stays string.Empty until a non-null ID is set.
	/// </summary>
	public string AdvertisingId
    {
		get
        {
			return advertisingId; 
		}
		set 
		{
			if (value != null)
		    {
				advertisingId = value;
			}
		}
	}

	public List<StoreItemUpgrade> StoreItemsUpgrade
    {
		get
        {
			return _storeItemsUpgrade;
		}
	}

	public List<StoreItemBooster> StoreItemsBooster
    {
		get
        {
			return _storeItemsBooster;
		}
	}

	public List<StoreItemOffer> StoreItemsOffersFullPrice
    {
		get
        {
			return _storeItemsOffersFullPrice;
		}
	}

	public List<StoreItem> StoreItemsOffers
    {
		get
        {
			return _storeItemsOffers;
		}
	}

	public List<StoreItemOffer> StoreItemsOffersSale
    {
		get
        {
			return _storeItemsOffersSale;
		}
	}

	/// <summary>
	/// Searches only _storeItemsOffers and returns the first weekly subscription, or null if there
	/// is none. The month and year getters below work the same way for their own types.
	/// </summary>
	public StoreItem SubscriptionWeek
    {
		get
        {
			for (int i = 0; i < _storeItemsOffers.Count; i++)
			{
				StoreItemOfferSubscription item = _storeItemsOffers[i] as StoreItemOfferSubscription;
				if (item != null && item.SubscriptionType == SubscriptionItemType.Week)
				{
					return item;
				}
			}
			return null;
		}
	}

	public StoreItem SubscriptionMonth
    {
		get
        {
			for (int i = 0; i < _storeItemsOffers.Count; i++)
			{
				StoreItemOfferSubscription item = _storeItemsOffers[i] as StoreItemOfferSubscription;
				if (item != null && item.SubscriptionType == SubscriptionItemType.Month)
				{
					return item;
				}
			}
			return null;
		}
	}

	public StoreItem SubscriptionYear
    {
		get
        {
			for (int i = 0; i < _storeItemsOffers.Count; i++)
			{
				StoreItemOfferSubscription item = _storeItemsOffers[i] as StoreItemOfferSubscription;
				if (item != null && item.SubscriptionType == SubscriptionItemType.Year)
				{
					return item;
				}
			}
			return null;
		}
	}

    /// <summary>
    /// Fails as soon as one catalogue ID is not reported as available by the store. An empty
    /// catalogue counts as fully received.
    /// </summary>
    bool AllStoreProductsReceived
    {
        get
        {
            foreach (var item in StoreItems.ToArray())
            {
                if (!LLStoreManager.IsAvailableProduct(item.BundleShopItemID))
                {
                    return false;
                }
            }

            return true;
        }
    }

    public bool IsPurchasesInSandbox
    {
        get
        {
            return LLStoreManager.IsPurchasesInSandbox();
        }
    }

    /// <summary>
    /// Requires a weekly subscription in _storeItemsOffers, because the cast result is dereferenced
    /// directly. It returns true when that item's IsTrial flag is false.
    /// </summary>
    public bool IsTrialActivated
    {
        get
        {
            return (this.SubscriptionWeek as StoreItemOfferSubscription).IsTrial == false;
        }
    }
    #endregion

    #region Unity Method

    /// <summary>
    /// Subscribe to the store events
    /// </summary>
    void OnEnable()
    {
		// These are static events, so the matching unsubscribes in OnDisable keep a disabled or
		// destroyed manager from receiving store callbacks.
		LLStoreManager.OnReceiveProduct += LLStoreManager_OnReceiveProduct;
		LLStoreManager.OnPurchaseSuccessful += LLStoreManager_OnPurchaseSuccessful;
        LLStoreManager.OnPurchaseSuccessfulAndroid += LLStoreManager_OnPurchaseSuccessfulAndroid;
		LLStoreManager.OnPurchaseFailed += LLStoreManager_OnPurchaseFailed;
		LLStoreManager.OnRestoreComplete += LLStoreManager_OnRestoreComplete;
	}

	void Start()
    {
		// Stores the ID only when tracking is enabled. Otherwise AdvertisingId keeps its previous
		// value.
		Application.RequestAdvertisingIdentifierAsync(
			(string newAdvertisingId, bool trackingEnabled, string error) =>
		{
			if(trackingEnabled)
			{
				AdvertisingId = newAdvertisingId;
			}
			
			CustomDebug.Log ("advertisingId "+ newAdvertisingId + " enabled? " + trackingEnabled + " error "+ error );			
		}
		);

        // Initialization happens before the consumable and subscription IDs are registered and
        // before products are requested.
        LLStoreManager.Initialize();

        SetConcumableItems();
        SetSubscriptionItems();

		// Builds the developer payload attached to store purchases from the attribution UID and
		// the advertising ID passed to this callback, even when tracking is disabled.
		Application.RequestAdvertisingIdentifierAsync(
			(string advertisingId, bool trackingEnabled, string error) =>
			{		
                Dictionary<string, string> payload = new Dictionary<string, string>();				
				payload.Add("appsflyer_id", LLAppsflyerManager.LLAppsFlyerGetAppsFlyerUID());
				payload.Add("advertising_id", advertisingId);
                
                LLStoreManager.SetPurchaseDeveloperPayload(payload);
            }
		);
		// Product data arrives later through LLStoreManager_OnReceiveProduct, which sets
		// IsDataReceived on each matching item.
		StoreItemsRequest();
		ScriptableSingleton<ShopContentList>.Instance.ShopContents.ForEach(content => content.Initialize());
	}

    /// <summary>
    /// Must unsubscribe from the store events
    /// </summary>
    void OnDisable()
    {
        LLStoreManager.OnReceiveProduct -= LLStoreManager_OnReceiveProduct;
        LLStoreManager.OnPurchaseSuccessful -= LLStoreManager_OnPurchaseSuccessful;
        LLStoreManager.OnPurchaseSuccessfulAndroid -= LLStoreManager_OnPurchaseSuccessfulAndroid;
        LLStoreManager.OnPurchaseFailed -= LLStoreManager_OnPurchaseFailed;
        LLStoreManager.OnRestoreComplete -= LLStoreManager_OnRestoreComplete;


    }
    #endregion

    #region Public Methods

    public bool CanMakeStorePurchase()
    {
        // Checks only whether a network interface is reachable, not whether the store itself
        // answers.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

	/// <summary>
	/// A purchase starts only for items whose product data has arrived. An item already waiting in
	/// currentPurchaseStoreItems is ignored, so a double tap sends a single store request.
	/// </summary>
	public void PurchaseStoreProduct(StoreItem item)
	{
        if (item.IsDataReceived)
        {
            if (!currentPurchaseStoreItems.Contains(item))
            {
                currentPurchaseStoreItems.Add(item);
                LLStoreManager.PurchaseProduct(item.BundleShopItemID, null);
            }
		}	
		else 
		{
			// Without product data, the product request is repeated and the item is failed at
			// once. The player has to try again after the data arrives.
			StoreItemsRequest();
			item.PurchaseFailed();
		}
	}

    /// <summary>
    /// Restores non-consumable products the player has bought
    /// </summary>
    /// <param name="callback">Callback called after all non-consumable products have been restored</param>
    public void RestoreStorePurchases(Action<bool> callback)
    {
        // A second call before completion replaces the earlier callback, so only the latest caller
        // is told the result.
        _restoreCallback = callback;
        _activeRestore = true;
        LLStoreManager.RestorePurchases();
    }

    /// <summary>
    /// Requests store items data in cases when the player did not receive it
    /// </summary>
    public void CheckForNotReceivedStoreItems()
    {
        // Requests products again only when at least one is missing and the network is reachable.
        // It can be called repeatedly, for example when the shop opens.
        if (!this.AllStoreProductsReceived)
        {
            if (this.CanMakeStorePurchase())
            {
                StoreItemsRequest();
            }
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Sends the de-duplicated ID list, so an item already received is requested again as well. Its
    /// handler ignores repeats because IsDataReceived is already set.
    /// </summary>
    void StoreItemsRequest()
    {
		LLStoreManager.RequestProducts(StoreItemsIDs.ToArray());
	}

    /// <summary>
    /// Passes the consumable products IDs to the store
    /// </summary>
    void SetConcumableItems()
    {      
        LLStoreManager.SetConsumableProducts(ConsumableItemsIDs.ToArray());        
    }

    public void SetSubscriptionItems()
    {
        LLStoreManager.SetSubscriptions(SubscriptionItemsIDs.ToArray());
    }

	/// <summary>
	/// Returns the first item in StoreItems order with this bundle ID, or null. When an offer and
	/// an upgrade share an ID, the offer is returned.
	/// </summary>
	private StoreItem GetStoreItemByBundleID(string bundleID)
	{
		return StoreItems.Find(item => item.BundleShopItemID.Equals(bundleID));
	}

    /// <summary>
    /// Notifies and sends events about purchase completion
    /// </summary>
    void NotifyOfPurchaseSuccessful(StoreItem shopItem, LLTransactionState state)
    {
        // The item is removed from the pending list before PurchaseComplete runs, so a purchase
        // started from within PurchaseComplete is not blocked by the duplicate check.
        currentPurchaseStoreItems.Remove(shopItem);
        // The flag is true for any item reported during an active restore, and for a subscription
        // in the Purchased state. A consumable bought normally gets false.
        shopItem.PurchaseComplete(_activeRestore || ((shopItem is StoreItemOfferSubscription) && (state == LLTransactionState.Purchased)));
        if (OnPurchaseSuccessful != null)
        {
            OnPurchaseSuccessful(shopItem);
        }
    }    
    #region Offers
    void CheckAvailableInApps()
	{
	}

	void CheckOffer(OfferType type, List<StoreItemOffer> offersList)
	{
		StoreItemOffer offer = offersList.Find(obj => obj.TypeOffer == type);
		if (offer != null && offer.Bought)
		{
			offer.OpenShopItem();
		}
	}
    #endregion

    #region Analytics
    void SendSubscriptionEvent(string productID, string shopItemID, string revenue, string priceCurrencyCode, bool isTrial, string transactionState = "", string transactionId = "", string countryCode = "")
    {
    }

    /// <summary>
///    Sends purchase data to the server.
/// </summary>
/// <param name='priceValue'>
///    price value from StoreItem object
/// </param>
/// <param name='currency'>
///    currency from StoreItem object
/// </param> 
/// <param name='productId'>
///    bundle id from StoreItem object
/// </param>
/// <param name='transactionState'>
///    state of the transaction
/// </param> 
/// <param name='transactionId'>
///    id of the transaction
/// </param>
    void SendOnServerPurcheseMessage(string priceValue, string currency, string productId, string transactionState, string transactionId, string countryCode)
    {
        HTTPRequest request = new HTTPRequest(new Uri(SERVER_URI_FOR_PURCHASE_MESSAGE), HTTPMethods.Post, delegate (HTTPRequest finishedRequest, HTTPResponse response)
        {
            if (response != null)
            {
                if (response.StatusCode == SUCCESS_RESPONSE_CODE)
                {
                    CustomDebug.Log("SendOnServerPurcheseMessage.ResponseCode = " + response.StatusCode);
                }
                else
                {
                    CustomDebug.Log("SendOnServerPurchaseMessage.Error = " + response.Message);
                }
            }
        });

        request.AddField("appsFlyerId", LLAppsflyerManager.LLAppsFlyerGetAppsFlyerUID());
        request.AddField("idfa", AdvertisingId);
        request.AddField("transactionId", transactionId);
        request.AddField("priceValue", priceValue);
        request.AddField("currency", currency);
        request.AddField("productId", productId);
		request.AddField("transactionState", transactionState);
		request.AddField("appId", APP_STORE_ID);
        request.AddField("countryCode", countryCode);
        request.AddHeader("Content-Type", "application/json");
        request.FormUsage = BestHTTP.Forms.HTTPFormUsage.RawJSon;
        request.Timeout = TimeSpan.FromSeconds(checkTimeout);
        request.Send();

        CustomDebug.Log("appsFlyerId " + LLAppsflyerManager.LLAppsFlyerGetAppsFlyerUID());
        CustomDebug.Log("idfa " + AdvertisingId);
        CustomDebug.Log("transactionId " + transactionId);
        CustomDebug.Log("priceValue " + priceValue);
        CustomDebug.Log("currency " + currency);
        CustomDebug.Log("productId " + productId);
        CustomDebug.Log("transactionState " + transactionState);
        CustomDebug.Log("appId " + APP_STORE_ID);
        CustomDebug.Log("countryCode " + countryCode);       
    }
    #endregion
    #endregion

    #region Calbacks on receive
    /// <summary>
    /// Receive signal about the in-app product that we requested from the store server.
    /// </summary>
    /// <param name="productID">The product ID</param>
    /// <param name="isValid">The product data is valid (Can be avaliable in store)</param>
    void LLStoreManager_OnReceiveProduct(string productID, bool isValid)
    {
        // Invalid or empty answers are ignored, so those items keep IsDataReceived false and are
        // retried by CheckForNotReceivedStoreItems.
        if (!string.IsNullOrEmpty(productID) && isValid)
        {
            foreach (var item in StoreItems.ToArray())
            {
                // Each item is handled only on its first valid answer. Every item sharing the
                // product ID is updated, not just the first one.
                if (item.BundleShopItemID.Equals(productID) && !item.IsDataReceived)
                {
                    // Only weekly subscriptions read the trial state from the store.
                    // IsTrialActivated and the success handler's analytics depend on this value.
                    if (item is StoreItemOfferSubscription && (item as StoreItemOfferSubscription).SubscriptionType == SubscriptionItemType.Week)
                    {
                        (item as StoreItemOfferSubscription).IsTrial = LLStoreManager.IsSubscriptionTrial(productID);
                    }
                                       
                    if (item is StoreItemOfferSubscription && OnSubscriptionReceivedAndroid != null)
                    {
                        OnSubscriptionReceivedAndroid();
                    }

                    // Set before UpdatePrice so that a listener reacting to the price change
                    // already sees the item as purchasable.
                    item.IsDataReceived = true;
                    item.UpdatePrice();
                }
            }
        }
    }

	/// <summary>
	/// Success callback for purchases on the store's general path; the Android path is handled by
	/// the next method. Unknown product IDs are dropped without any notification.
	/// </summary>
	void LLStoreManager_OnPurchaseSuccessful(string productID, string rewardID, string transactionID, LLTransactionState transactionState)
    {		
		StoreItem purchasedItem = GetStoreItemByBundleID(productID);

		if (purchasedItem != null)
		{
            bool isSubscription = purchasedItem is StoreItemOfferSubscription;
            // Analytics are sent for new purchases and for repurchased subscriptions. A
            // repurchased consumable or upgrade is still completed below but is not counted as
            // revenue.
            if (transactionState == LLTransactionState.Purchased ||
                (isSubscription && (transactionState == LLTransactionState.RePurchased)))
            {	
				if (isSubscription)
                {
                    bool trial = (purchasedItem as StoreItemOfferSubscription).IsTrial;

					SendSubscriptionEvent(productID, purchasedItem.ShopItemID, purchasedItem.RealPriceString, purchasedItem.PriceCurrencyCode, trial,
					                      transactionState.ToString(), transactionID, purchasedItem.CountryCode);
				}
				else
				{
                    SingletonMonoBehaviour<StatisticsManager>.Instance.SendPurchaseEvent(productID, transactionID, purchasedItem.RealPrice);
				}
			}

			// The state is forced to Purchased for subscriptions, so NotifyOfPurchaseSuccessful
			// always passes true to PurchaseComplete for them on this path, even for a repurchase.
			if (isSubscription)
            {	
				transactionState = LLTransactionState.Purchased;
			}

			NotifyOfPurchaseSuccessful(purchasedItem, transactionState);
		}
	}

    /// <summary>
    /// Receive the purchase successful signal from google play. Happens only on google play
    /// </summary>
    /// <param name="productID">Prod.</param>
    /// <param name="rewardID">Reward I.</param>
    /// <param name="purchaseSuccessfulResult">Purchase result.</param>
    /// <param name="transactionState">Transaction state.</param>
	void LLStoreManager_OnPurchaseSuccessfulAndroid(string productID, string rewardID, PurchaseSuccessfulResultAndroid purchaseSuccessfulResult, LLTransactionState transactionState)
	{
		StoreItem purchasedItem = GetStoreItemByBundleID(productID);

		if (purchasedItem != null)
		{
			// Unlike the general handler, this notifies first and passes the store's state
			// unchanged. A repurchased subscription gets a false flag here unless a restore is
			// active.
			NotifyOfPurchaseSuccessful(purchasedItem, transactionState);

			bool isSubscription = purchasedItem is StoreItemOfferSubscription;
			// Revenue with the purchase data and signature is sent only for new non-subscription
			// purchases.
			if (transactionState == LLTransactionState.Purchased && !isSubscription)
			{
				SingletonMonoBehaviour<StatisticsManager>.Instance.SendPurchaseEventAndroid(productID, purchasedItem.RealPrice, purchaseSuccessfulResult.purchaseDataJSON,
				 																			purchaseSuccessfulResult.signature, purchaseSuccessfulResult.priceCurrencyCode);
			}
	
			// For a trial subscription, the event name depends on whether the first trial button
			// was clicked: "Subscription_start_on_face" if it was, "Subscription_start_later" if
			// not.
			if (isSubscription && LLStoreManager.IsSubscriptionTrial(productID))
			{
				SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics (
					SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstSubscribeTrialClicked ? "Subscription_start_on_face" : "Subscription_start_later");
			}
		}
	}

    /// <summary>
    /// Called when a purchase fails
    /// </summary>
    /// <param name="productID">The id of the product whose purchase failed</param>
    void LLStoreManager_OnPurchaseFailed(string productID, string rewardID)
    {
        // Iterates over a copy so items can be removed during the loop. Every pending item with
        // this product ID is failed. Items not in the pending list, such as those failed earlier
        // in PurchaseStoreProduct, are not notified again.
        foreach (var storeItem in currentPurchaseStoreItems.ToArray())
        {
            if (storeItem.BundleShopItemID.Equals(productID))
            {
                currentPurchaseStoreItems.Remove(storeItem);
                storeItem.PurchaseFailed();
            }
        }
    }

    /// <summary>
    /// Called when restore purchases completes
    /// </summary>
    /// <param name="succeded">Whether the restore succeeded.</param>
    void LLStoreManager_OnRestoreComplete(bool succeded)
    {
        // Cleared before the callback runs, so purchases reported after the restore finishes are
        // treated as normal purchases again.
        _activeRestore = false;
        if (_restoreCallback != null)
        {
            _restoreCallback(succeded);
            // The callback is cleared after it runs, so a later restore completion with no new
            // request invokes nothing.
            _restoreCallback = null;
        }
    }

#endregion
}
