/*
 * Shop item that rewards gems for a social action: sending invites or subscribing. CanBuy gates
 * the offer by type. BuyInternal opens the matching popup and attaches Popup_OnDone to that
 * popup's static completion event. Popup_OnDone detaches itself from both events and, on success,
 * marks the item bought and adds gemsCount to the player's gems. The purchase callback reports
 * true as soon as the popup is requested, before the user acts.
 */
using UnityEngine;

public class SocialContent : ShopContent
{
    [SerializeField] private SocialType socialType;
    [SerializeField] private float gemsCount;

    public SocialType Type { get { return this.socialType; } }
    public float GemsCount { get { return this.gemsCount; } }
    public override bool CanBuy
    {
        get
        {
            switch (this.socialType)
            {
                // Buyable only while the invites sent stay below the total; reaching it closes the
                // offer.
                case SocialType.Invite: return SingletonMonoBehaviour<InviteManager>.Instance.TotalInvitesCount > SingletonMonoBehaviour<StatisticsManager>.Instance.InvitesCount;
                // Sharing stays buyable only until the user has subscribed.
                case SocialType.Sharing: return !SingletonMonoBehaviour<SubscribeManager>.Instance.IsUserSubscribe;
                default: return false;
            }
        }
    }

    protected override void BuyInternal(System.Action<bool> callback)
    {
        base.BuyInternal(callback);
        switch (this.socialType)
        {
            case SocialType.Invite: GUIManager.ShowPopup(PopupType.Invite, null, popup => { InvitePopup.OnInviteSend += Popup_OnDone; }, false); break;
            case SocialType.Sharing: GUIManager.ShowPopup(PopupType.Subscribe, null, popup => { SubscribePopup.OnSubscribe += Popup_OnDone; }, false); break;
        }
        if (callback != null) callback(true);
    }

    /// <summary>
    /// The invite or the follow made pays the gems, once: the content is then bought.
    /// </summary>
    private void Popup_OnDone(bool result)
    {
        // Both handlers are removed because either popup may have attached it; removing an
        // unattached handler from a C# event does nothing.
        InvitePopup.OnInviteSend -= Popup_OnDone;
        SubscribePopup.OnSubscribe -= Popup_OnDone;
        if (result && !IsBought)
        {
            IsBought = true;
            SingletonMonoBehaviour<StatisticsManager>.Instance.Gems += gemsCount;
        }
    }
}
