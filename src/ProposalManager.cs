using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decides when the offers appear and what they pay: the banner (not for subscribers nor before
/// forced ads start), the subscription offers, the gift button's gift, the gift chest on the play
/// field, the daily gift screen, the return reward, the before-boss chest, the boosters' starts and
/// the x2 cash time the player holds, which it counts down. Coins are paid in coins of a standard
/// dancer of the current stage.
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

    [SerializeField]
    private float returnRewardCoef = 50f;

    [SerializeField]
    private DailyGiftScreen dailyGiftScreen;

    [SerializeField]
    private GiftChest giftChestPrefab;

    [SerializeField]
    private Vector3 giftChestPosition;

    [SerializeField]
    private float giftChestIntervalSec = 120f;

    [SerializeField]
    private float giftChestLifetimeSec = 20f;

    [SerializeField]
    private int giftChestGems = 5;

    private GiftChest giftChest;
    private GiftChestType giftChestType;
    private bool isGiftChestByProposal;
    private float giftChestTimer;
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
    /// Coins of the reward for coming back on a new day.
    /// </summary>
    public float RewardValue
    {
        get { return GetChestCoinsValue(returnRewardCoef); }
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

    private void OnEnable()
    {
        GameManager.OnGameLoad += GameManager_OnGameLoad;
        Level.OnForcedBossFightAvailable += Level_OnForcedBossFightAvailable;
        GiftChest.OnClaimReward += GiftChest_OnClaimReward;
    }

    private void OnDisable()
    {
        GameManager.OnGameLoad -= GameManager_OnGameLoad;
        Level.OnForcedBossFightAvailable -= Level_OnForcedBossFightAvailable;
        GiftChest.OnClaimReward -= GiftChest_OnClaimReward;
    }

    private void Update()
    {
        UpdateX2CashTimer();
        UpdateGift();
        UpdateGiftChest();
        // Today's gift waits until the tutorials are done.
        if (dailyGiftScreen.IsHidden && SingletonMonoBehaviour<GiftManager>.Instance.IsDailyGiftAvailable && SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialSequencePass)
        {
            dailyGiftScreen.Show();
        }
    }

    public float GetChestCoinsValue(float coef)
    {
        return coef * SingletonMonoBehaviour<LevelsManager>.Instance.CurrentLevel.CachedDancersGenerator.GetCoinsForLevelStage(DancersGenerator.DancerTypeForReward.Standart);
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

    /// <summary>
    /// The first day's play gives no return reward; each later day's first start does.
    /// </summary>
    private void GameManager_OnGameLoad()
    {
        DateTime lastRewardDate = CustomPlayerPrefs.GetDate(GamePrefs.LAST_REWARD_DATE_KEY);
        DateTime now = SingletonMonoBehaviour<StatisticsManager>.Instance.CurrentTime;
        if (lastRewardDate.Date < now.Date)
        {
            if (lastRewardDate != CustomPlayerPrefs.DEFAULT_DATE)
            {
                GUIManager.ShowPopup(PopupType.Reward);
            }
            CustomPlayerPrefs.SetDate(GamePrefs.LAST_REWARD_DATE_KEY, now, true);
        }
    }

    /// <summary>
    /// The before-boss chest is offered once a level stage, as the boss fight starts, after the
    /// tutorials (the stage is kept as LastChestLevel).
    /// </summary>
    private void Level_OnForcedBossFightAvailable(bool isAvailable, bool isStartBossFight)
    {
        StatisticsManager statistics = SingletonMonoBehaviour<StatisticsManager>.Instance;
        if (isStartBossFight && statistics.LastChestLevel < statistics.LevelStage && SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialSequencePass)
        {
            statistics.LastChestLevel = statistics.LevelStage;
            HideBanner();
            GUIManager.ShowPopup(PopupType.BeforeBossProposal);
        }
    }

    /// <summary>
    /// A gift chest comes giftChestIntervalSec (game time) after the last one went and stays
    /// giftChestLifetimeSec, not counting the time it waits on an offer it opened; a tap on it
    /// opens it by its type, until it has opened.
    /// </summary>
    private void UpdateGiftChest()
    {
        if (giftChest == null)
        {
            giftChestTimer += Time.deltaTime;
            if (giftChestTimer >= giftChestIntervalSec)
            {
                SpawnGiftChest();
            }
        }
        else if (giftChest.MainCollider.enabled)
        {
            if (giftChest.IsLifetimeUpdateAvailable)
            {
                giftChestTimer += Time.deltaTime;
                if (giftChestTimer >= giftChestLifetimeSec)
                {
                    DespawnGiftChest();
                    return;
                }
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began && giftChest.MainCollider.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position)))
                {
                    OpenGiftChest();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The chest's type is drawn among those the player can still use: a video always, rating,
    /// inviting and following until done.
    /// </summary>
    private void SpawnGiftChest()
    {
        List<GiftChestType> types = new List<GiftChestType> { GiftChestType.Ad };
        if (SingletonMonoBehaviour<RateMeManager>.Instance.IsRateItunesAvailable)
        {
            types.Add(GiftChestType.RateUs);
        }
        if (SingletonMonoBehaviour<StatisticsManager>.Instance.InvitesCount < SingletonMonoBehaviour<InviteManager>.Instance.TotalInvitesCount)
        {
            types.Add(GiftChestType.Sharing);
        }
        if (!SingletonMonoBehaviour<SubscribeManager>.Instance.IsUserSubscribe)
        {
            types.Add(GiftChestType.Subscribe);
        }
        giftChestType = types.RandomObject();
        giftChestTimer = 0f;
        giftChest = Instantiate(giftChestPrefab, giftChestPosition, Quaternion.identity);
        giftChest.Spawn(giftChestType);
    }

    /// <summary>
    /// A subscriber's video chest goes through the before-boss popup, whose reward popup pays the
    /// chest's gems (GiftManager.GiftChestGeneratedGems).
    /// </summary>
    private void OpenGiftChest()
    {
        isGiftChestByProposal = giftChestType == GiftChestType.Ad && SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive;
        if (isGiftChestByProposal)
        {
            SingletonMonoBehaviour<GiftManager>.Instance.GiftChestGeneratedGems = giftChestGems;
        }
        giftChest.TryOpen();
    }

    private void DespawnGiftChest()
    {
        giftChest.Despawn(chest =>
        {
            giftChest = null;
            giftChestTimer = 0f;
        });
    }

    /// <summary>
    /// The opened chest pays its gems, unless the reward popup already paid them, and goes.
    /// </summary>
    private void GiftChest_OnClaimReward(GiftChestType type)
    {
        GiftManager gifts = SingletonMonoBehaviour<GiftManager>.Instance;
        SingletonMonoBehaviour<StatisticsManager>.Instance.Gems += isGiftChestByProposal ? gifts.GiftChestGeneratedGems : giftChestGems;
        gifts.GiftChestGeneratedGems = 0;
        if (giftChest != null)
        {
            DespawnGiftChest();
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
