using System;
using UnityEngine;

/// <summary>
/// Decides when the offers appear and what they pay: the banner (not for subscribers nor before
/// forced ads start), the subscription offers, the gift button's gift, the boosters' starts and the
/// x2 cash time the player holds, which it counts down.
/// </summary>
public class ProposalManager : SingletonMonoBehaviour<ProposalManager>
{
    public static event Action OnAutotapNeedStart;

    public static event Action OnMoneyRainNeedStart;

    public static event Action<GiftType> OnGiftAppear;

    public static event Action OnGiftDisappear;

    /// <summary>
    /// The x2 cash seconds left, raised whenever they change.
    /// </summary>
    public static event Action<int> OnX2CashTimerStateChanged;

    [SerializeField]
    private int freeBossChestCount = 3;

    [SerializeField]
    private float foolishSubscribeIntervalHours = 24f;

    [SerializeField]
    private float giftIntervalSec = 300f;

    [SerializeField]
    private float giftLifetimeSec = 60f;

    [SerializeField]
    private float giftGemsCount = 5f;

    private float giftTimer;
    private bool isGiftShown;
    private float x2CashSecondsSpent;
    private int lastX2CashSeconds = -1;

    /// <summary>
    /// Before-boss chests that open free before the video or gems ask starts.
    /// </summary>
    public int FreeBossChestCount
    {
        get { return freeBossChestCount; }
    }

    /// <summary>
    /// The membership button is offered to players not subscribed once the first subscription
    /// offer has been shown.
    /// </summary>
    public bool IsDiamondSubscribeButtonAvalaible
    {
        get
        {
            return !SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive
                && SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstSubscribeShown;
        }
    }

    /// <summary>
    /// The subscription offer comes back foolishSubscribeIntervalHours after it was last shown, to
    /// players not subscribed who have seen the first one.
    /// </summary>
    public bool IsFoolishSubscribeAvalaible
    {
        get
        {
            StatisticsManager statistics = SingletonMonoBehaviour<StatisticsManager>.Instance;
            return IsDiamondSubscribeButtonAvalaible
                && (statistics.CurrentTime - statistics.LastFoolishSubscribe).TotalHours >= foolishSubscribeIntervalHours;
        }
    }

    private void Update()
    {
        UpdateX2CashTimer();
        UpdateGift();
    }

    public void ShowBanner()
    {
        if (!SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive && SingletonMonoBehaviour<StatisticsManager>.Instance.IsForcedAdsAvailable)
        {
            SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowBanner();
        }
    }

    public void HideBanner()
    {
        SingletonMonoBehaviour<AdvertisingManager>.Instance.HideBanner();
    }

    public void StartAutotap()
    {
        if (OnAutotapNeedStart != null)
        {
            OnAutotapNeedStart();
        }
    }

    public void StartMoneyRain()
    {
        if (OnMoneyRainNeedStart != null)
        {
            OnMoneyRainNeedStart();
        }
    }

    /// <summary>
    /// Pays the gift on offer, if one is; the next comes giftIntervalSec later.
    /// </summary>
    public void GetGift()
    {
        if (!isGiftShown)
        {
            return;
        }
        StatisticsManager statistics = SingletonMonoBehaviour<StatisticsManager>.Instance;
        statistics.Gems += giftGemsCount;
        statistics.LastGiftOpenedDate = statistics.LastGiftDate;
        SetGiftShown(false);
    }

    /// <summary>
    /// A gift appears giftIntervalSec after the last one went and stays giftLifetimeSec.
    /// </summary>
    private void UpdateGift()
    {
        giftTimer += Time.unscaledDeltaTime;
        if (!isGiftShown && giftTimer >= giftIntervalSec)
        {
            StatisticsManager statistics = SingletonMonoBehaviour<StatisticsManager>.Instance;
            statistics.LastGiftDate = statistics.CurrentTime;
            SetGiftShown(true);
        }
        else if (isGiftShown && giftTimer >= giftLifetimeSec)
        {
            SetGiftShown(false);
        }
    }

    private void SetGiftShown(bool isShown)
    {
        isGiftShown = isShown;
        giftTimer = 0f;
        if (isShown)
        {
            if (OnGiftAppear != null)
            {
                OnGiftAppear(GiftType.Diamonds);
            }
        }
        else if (OnGiftDisappear != null)
        {
            OnGiftDisappear();
        }
    }

    /// <summary>
    /// The x2 cash time held runs down in real time, whole seconds at a time.
    /// </summary>
    private void UpdateX2CashTimer()
    {
        StatisticsManager statistics = SingletonMonoBehaviour<StatisticsManager>.Instance;
        int seconds = statistics.DoubleDamageBoosterDuration;
        if (seconds > 0)
        {
            x2CashSecondsSpent += Time.unscaledDeltaTime;
            if (x2CashSecondsSpent >= 1f)
            {
                int spent = (int)x2CashSecondsSpent;
                x2CashSecondsSpent -= spent;
                seconds = Math.Max(seconds - spent, 0);
                statistics.DoubleDamageBoosterDuration = seconds;
            }
        }
        else
        {
            x2CashSecondsSpent = 0f;
        }
        if (seconds != lastX2CashSeconds)
        {
            lastX2CashSeconds = seconds;
            if (OnX2CashTimerStateChanged != null)
            {
                OnX2CashTimerStateChanged(seconds);
            }
        }
    }
}
