/*
 * Shop item that grants gems by passing the purchase to a store booster item matched by key. From
 * this side it can always be bought. Initialize has to run before buying, because it finds that
 * store item.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class GemsPack : ShopContent
{
    [SerializeField]
    private int gemsCount;
    private StoreItemBooster cachedBoosterStoreItem;

    public int GemsCount
    {
        get
        {
            return gemsCount;
        }
    }

    public StoreItemBooster CachedBoosterStoreItem
    {
        get
        {
            return cachedBoosterStoreItem;
        }
    }

    public override bool CanBuy
    {
        get
        {
            return true;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        // Matches the store item whose BoosterKey equals this item's shop key. Find leaves the
        // cache null when nothing matches.
        cachedBoosterStoreItem = SingletonMonoBehaviour<ShopManager>.Instance.StoreItemsBooster.Find((StoreItemBooster obj) => {
            return obj.BoosterKey == shopContentKeys;
        });
    }

    protected override void BuyInternal(Action<bool> callback)
    {
        // With no matched store item nothing happens and the callback is never called. Otherwise
        // input stays disabled until the store answers. The result then goes to the callback, and
        // OnBought fires even when the result is false.
        if(cachedBoosterStoreItem != null)
        {
            GUIManager.InputDisable(this);
            cachedBoosterStoreItem.Buy(delegate (bool result)
            {
                if(callback != null)
                {
                    callback(result);
                    callback = null;
                }
                FireOnBought();
                GUIManager.InputEnable(this);
            });
        }
    }
}
