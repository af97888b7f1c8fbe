/*
 * Base for purchasable items keyed by a shop key, with bought state kept in StatisticsManager. Buy
 * checks CanBuy and then either hands off to the subclass's BuyInternal or reports false at once.
 * Subclasses call FireOnBought to announce a purchase through the static OnBought event.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class ShopContent : Content
{
    public static event Action<string> OnBought;

    [SerializeField]
    [Enum(typeof(ShopContentKeys))]
    protected string shopContentKeys;
    [SerializeField]
    private int startLevel;

    public int StartLevel
    {
        get
        {
            return startLevel;
        }
    }

    public override string ContentKey
    {
        get
        {
            return shopContentKeys;
        }
    }

    public virtual bool CanBuy
    {
        get
        {
            // Defaults to false, so a subclass that does not override it can never be bought
            // through Buy.
            return false;
        }
    }

    public virtual bool IsBought
    {
        get
        {
            return SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsShopContentBought(shopContentKeys);
        }
        set
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.SetIsShopContentBought(shopContentKeys, value);
        }
    }

    /// <summary>
    /// The callback may be null. On refusal it receives false at once, and on success when it is
    /// called depends on BuyInternal.
    /// </summary>
    public void Buy(Action<bool> callback)
    {
        if (CanBuy)
        {
            BuyInternal(callback);
        }
        else
        {
            if(callback != null)
            {
                callback(false);
                callback = null;
            }
        }
    }

    protected void FireOnBought()
    {
        if(OnBought != null)
        {
            // Passes ContentKey, which for shop items is the shop key.
            OnBought(ContentKey);
        }
    }

    protected virtual void BuyInternal(Action<bool> callback)
    {
    }
}
