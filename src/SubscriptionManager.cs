using System;
using UnityEngine;

/// <summary>
/// The auto-renewable subscription ("diamond membership"). It is active only for the period of a plan
/// the store reported bought, restored or renewed (the end is kept under "last_active_subscription").
/// An active subscriber is owed one reward a day since the last claim; the first day is owed at once.
/// Also holds the gem price that replaces a video for subscribers, and the legal links the
/// subscription popups open (titles are localisation keys). A reward owed is offered in its popup
/// when the game loads and when a membership becomes active.
/// </summary>
public class SubscriptionManager : SingletonMonoBehaviour<SubscriptionManager>
{
    [SerializeField]
    private int coinsForDay;
    [SerializeField]
    private int gemsForDay;
    [SerializeField]
    private int gemsPriceInsteadOfVideo;
    [SerializeField]
    private string subscriptionLink;
    [SerializeField]
    private string subscriptionTitle;
    [SerializeField]
    private string privacyPolicyLink;
    [SerializeField]
    private string privacyPolicyTitle;
    [SerializeField]
    private string termsOfUseLink;
    [SerializeField]
    private string termsOfUseTitle;

    private void OnEnable()
    {
        GameManager.OnGameLoad += ShowRewardIfOwed;
    }

    private void OnDisable()
    {
        GameManager.OnGameLoad -= ShowRewardIfOwed;
    }

    private void ShowRewardIfOwed()
    {
        if (SubscriptionRewardCount > 0)
        {
            GUIManager.ShowPopup(PopupType.AutoRenewableSubscriptionReward);
        }
    }

    public bool IsSubscriptionActive
    {
        get { return DateTime.Now < CustomPlayerPrefs.GetDate(GamePrefs.LAST_ACTIVE_SUBSCRIPTION); }
    }

    /// <summary>
    /// Days of reward owed: whole days since the last claim, none without an active subscription.
    /// </summary>
    public int SubscriptionRewardCount
    {
        get
        {
            if (!IsSubscriptionActive)
            {
                return 0;
            }
            return Math.Max((DateTime.Now.Date - CustomPlayerPrefs.GetDate(GamePrefs.SUBSCRIPTION_REWARD_DATE).Date).Days, 0);
        }
    }

    /// <summary>
    /// Coins of a day's reward, counted in coins of a standard dancer of the current stage.
    /// </summary>
    public int CoinsForDay
    {
        get { return coinsForDay; }
    }

    public int GemsForDay
    {
        get { return gemsForDay; }
    }

    public int GemsPriceInsteadOfVideo
    {
        get { return gemsPriceInsteadOfVideo; }
    }

    public string GemsPriceInsteadOfVideoString
    {
        get { return gemsPriceInsteadOfVideo.ToString(); }
    }

    public string SubscriptionLink
    {
        get { return subscriptionLink; }
    }

    public string SubscriptionTitle
    {
        get { return subscriptionTitle; }
    }

    public string PrivacyPolicyLink
    {
        get { return privacyPolicyLink; }
    }

    public string PrivacyPolicyTitle
    {
        get { return privacyPolicyTitle; }
    }

    public string TermsOfUseLink
    {
        get { return termsOfUseLink; }
    }

    public string TermsOfUseTitle
    {
        get { return termsOfUseTitle; }
    }

    /// <summary>
    /// The owed days are paid: the count starts again from today.
    /// </summary>
    public void claimReward()
    {
        CustomPlayerPrefs.SetDate(GamePrefs.SUBSCRIPTION_REWARD_DATE, DateTime.Now.Date, true);
    }

    /// <summary>
    /// The store reported a plan bought: the subscription is active for the plan's period from now.
    /// </summary>
    public void ActivateSubscription(SubscriptionItemType type)
    {
        if (!IsSubscriptionActive)
        {
            CustomPlayerPrefs.SetDate(GamePrefs.SUBSCRIPTION_REWARD_DATE, DateTime.Now.Date.AddDays(-1));
        }
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_ACTIVE_SUBSCRIPTION, PeriodEnd(type, DateTime.Now), true);
        ShowRewardIfOwed();
    }

    private static DateTime PeriodEnd(SubscriptionItemType type, DateTime start)
    {
        switch (type)
        {
            case SubscriptionItemType.Week:
                return start.AddDays(7);
            case SubscriptionItemType.Month:
                return start.AddMonths(1);
            case SubscriptionItemType.Year:
                return start.AddYears(1);
            default:
                return start;
        }
    }
}
