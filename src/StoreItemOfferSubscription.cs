using System;
using UnityEngine;

/// <summary>
/// One plan of the auto-renewable subscription. It is owned while SubscriptionManager holds an
/// active subscription; a purchase reported by the store starts the plan's period.
/// </summary>
public class StoreItemOfferSubscription : StoreItemOffer
{
    public static event Action OnSubscriptionActive;

    [SerializeField]
    private SubscriptionItemType subscriptionType;

    public SubscriptionItemType SubscriptionType
    {
        get { return subscriptionType; }
    }

    /// <summary>
    /// Whether the store offers this plan with a free trial.
    /// </summary>
    public bool IsTrial { get; set; }

    public override bool Bought
    {
        get { return SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive; }
    }

    public override void OpenShopItem()
    {
        SingletonMonoBehaviour<SubscriptionManager>.Instance.ActivateSubscription(subscriptionType);
        base.OpenShopItem();
        if (OnSubscriptionActive != null)
        {
            OnSubscriptionActive();
        }
    }
}
