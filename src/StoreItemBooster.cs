using System;
using UnityEngine;

/// <summary>
/// A gem pack of the shop, matched to its GemsPack content by BoosterKey. It is bought in the store,
/// or for coins when it has a coins price; either way it adds its gems.
/// </summary>
public class StoreItemBooster : StoreItem
{
    [SerializeField]
    [Enum(typeof(ShopContentKeys))]
    private string boosterKey;
    [SerializeField]
    private int gemsCount;
    [SerializeField]
    private double coinsPrice;

    public string BoosterKey
    {
        get { return boosterKey; }
    }

    public bool CanBuyForCoins
    {
        get { return coinsPrice > 0; }
    }

    /// <summary>
    /// For coins: refused (false) while the balance is short. Otherwise a store purchase.
    /// </summary>
    public void Buy(Action<bool> callback)
    {
        if (!CanBuyForCoins)
        {
            TryBuy(callback);
            return;
        }
        StatisticsManager statisticsManager = SingletonMonoBehaviour<StatisticsManager>.Instance;
        bool canPay = statisticsManager.Coins >= coinsPrice;
        if (canPay)
        {
            statisticsManager.Coins -= coinsPrice;
            statisticsManager.CoinsSpent += coinsPrice;
            statisticsManager.Gems += gemsCount;
        }
        if (callback != null)
        {
            callback(canPay);
        }
    }

    /// <summary>
    /// A fresh purchase adds the gems; a restored one does not give them again.
    /// </summary>
    public override void PurchaseComplete(bool isRestoreOrSubscription)
    {
        if (!isRestoreOrSubscription)
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.Gems += gemsCount;
        }
        base.PurchaseComplete(isRestoreOrSubscription);
    }
}
