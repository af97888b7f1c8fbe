using System;
using UnityEngine;

/// <summary>
/// A store product that unlocks something once bought. Buy starts the store purchase only while the
/// offer is not owned yet; the purchase opens it.
/// </summary>
public class StoreItemOffer : StoreItem
{
    [SerializeField]
    private OfferType typeOffer;

    private bool bought;

    public OfferType TypeOffer
    {
        get { return typeOffer; }
    }

    /// <summary>
    /// Whether the player owns the offer (for this run; subclasses keep it in the player's state).
    /// </summary>
    public virtual bool Bought
    {
        get { return bought; }
    }

    public bool CanBuyOffer
    {
        get { return !Bought; }
    }

    public void Buy(Action<bool> callback)
    {
        if (CanBuyOffer)
        {
            TryBuy(callback);
        }
        else if (callback != null)
        {
            callback(false);
        }
    }

    /// <summary>
    /// Gives the offer to the player.
    /// </summary>
    public virtual void OpenShopItem()
    {
        if (!IsConsumable)
        {
            bought = true;
        }
        FireOnOpenShopItem();
    }

    public override void PurchaseComplete(bool isRestoreOrSubscription)
    {
        OpenShopItem();
        base.PurchaseComplete(isRestoreOrSubscription);
    }
}
