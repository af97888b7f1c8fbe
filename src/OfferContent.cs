/*
 * Gem-priced shop item tied to the store offer of the same OfferType, found in Initialize. It can
 * be bought only when that offer exists, allows purchase and the gem check passes. Buying asks the
 * store first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class OfferContent : GemsCurrencyShopContent
{
    [SerializeField]
    private OfferType offerType;
    private StoreItemOffer cachedOffer;

    public OfferType Type
    {
        get
        {
            return offerType;
        }
    }

    public StoreItemOffer CachedOffer
    {
        get
        {
            return cachedOffer;
        }
    }

    public override bool CanBuy
    {
        get
        {
            // With no matched offer the item can never be bought, whatever the gem balance.
            return cachedOffer != null ? cachedOffer.CanBuyOffer && base.CanBuy : false;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        // Picks the first store offer whose type matches. The cache stays null if none does, and
        // that blocks purchase.
        cachedOffer = SingletonMonoBehaviour<ShopManager>.Instance.StoreItemsOffers.Find((StoreItem obj) => {
            StoreItemOffer offer = obj as StoreItemOffer;
            return offer != null ? offer.TypeOffer == offerType : false;
        }) as StoreItemOffer;
    }

    protected override void BuyInternal(Action<bool> callback)
    {
        // With no cached offer the callback is never invoked. Input is disabled for the whole
        // round-trip and enabled again after either outcome.
        if (cachedOffer != null)
        {
            GUIManager.InputDisable(this);
            cachedOffer.Buy(delegate (bool result) {
                // The gem charge runs only once the store answers that the offer was bought.
                if (result)
                    base.BuyInternal(callback);
                else if (callback != null)
                    callback(false);
                GUIManager.InputEnable(this);
            });
        }
    }

}
