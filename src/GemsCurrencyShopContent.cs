/*
 * Shop item paid for in gems. It can be bought when the player's gem balance is at least its
 * price.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class GemsCurrencyShopContent : ShopContent
{
    [SerializeField]
    private float gemsPrice;

    public float GemsPrice
    {
        get
        {
            return gemsPrice;
        }
    }

    public override bool CanBuy
    {
        get
        {
            return SingletonMonoBehaviour<StatisticsManager>.Instance.Gems >= gemsPrice;
        }
    }

    /// <summary>
    /// Deducts gems, marks the item bought, raises OnBought and then reports success. It does not
    /// check the balance again and relies on Buy having tested CanBuy.
    /// </summary>
    protected override void BuyInternal(Action<bool> callback)
    {
        SingletonMonoBehaviour<StatisticsManager>.Instance.Gems -= GemsPrice;
        IsBought = true;
        FireOnBought();
        if(callback != null)
        {
            callback(true);
            callback = null;
        }
    }
}
