using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A product of the platform store, bought for real money through ShopManager. Its price is empty
/// until the store has sent the product's data. A purchase is answered once: callbackBuy gets true
/// when the store reports the purchase done, false when it fails, and is then cleared, so a refused
/// purchase leaves the item free for another try.
/// </summary>
public class StoreItem : ShopItem
{
    /// <summary>
    /// Raised when a bought product is opened to the player (its effect given).
    /// </summary>
    public static event Action<StoreItem> OnOpenShopItem;

    [SerializeField]
    private string bundleShopItemID;
    [SerializeField]
    private bool isConsumable;

    private string priceString = string.Empty;
    private double realPrice;
    private string priceCurrencyCode = string.Empty;
    private string countryCode = string.Empty;

    public event Action<StoreItem> OnPriceChanged;

    /// <summary>
    /// The answers waiting for the purchase in progress.
    /// </summary>
    public Action<bool> callbackBuy;

    /// <summary>
    /// The product id in the store.
    /// </summary>
    public string BundleShopItemID
    {
        get { return bundleShopItemID; }
    }

    public bool IsConsumable
    {
        get { return isConsumable; }
    }

    public bool IsDataReceived { get; set; }

    /// <summary>
    /// The price as the store shows it to the player, e.g. "$0.99".
    /// </summary>
    public string PriceString
    {
        get { return priceString; }
    }

    public double RealPrice
    {
        get { return realPrice; }
    }

    public string RealPriceString
    {
        get { return realPrice.ToString(CultureInfo.InvariantCulture); }
    }

    public string PriceCurrencyCode
    {
        get { return priceCurrencyCode; }
    }

    public string CountryCode
    {
        get { return countryCode; }
    }

    /// <summary>
    /// Takes the price from the store's product data and tells the listeners.
    /// </summary>
    public void UpdatePrice()
    {
        LLStoreProduct product = LLStoreManager.GetProduct(bundleShopItemID);
        priceString = product.localizedPrice ?? string.Empty;
        realPrice = product.price;
        priceCurrencyCode = product.priceCurrencyCode ?? string.Empty;
        countryCode = product.countryCode ?? string.Empty;
        if (OnPriceChanged != null)
        {
            OnPriceChanged(this);
        }
    }

    /// <summary>
    /// Starts a store purchase; the callback gets its result. Without a connection it fails at once.
    /// </summary>
    public void TryBuy(Action<bool> callback)
    {
        callbackBuy -= callback;
        callbackBuy += callback;
        ShopManager shopManager = SingletonMonoBehaviour<ShopManager>.Instance;
        if (shopManager.CanMakeStorePurchase())
        {
            shopManager.PurchaseStoreProduct(this);
        }
        else
        {
            PurchaseFailed();
        }
    }

    /// <summary>
    /// The store reported the product bought (or restored, or a subscription started): subclasses
    /// give its effect first.
    /// </summary>
    public virtual void PurchaseComplete(bool isRestoreOrSubscription)
    {
        AnswerBuy(true);
    }

    public void PurchaseFailed()
    {
        AnswerBuy(false);
    }

    protected void FireOnOpenShopItem()
    {
        if (OnOpenShopItem != null)
        {
            OnOpenShopItem(this);
        }
    }

    private void AnswerBuy(bool isBought)
    {
        Action<bool> callback = callbackBuy;
        callbackBuy = null;
        if (callback != null)
        {
            callback(isBought);
        }
    }
}
