using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's state, kept in CustomPlayerPrefs under the GamePrefs keys, and the game's front to
/// analytics. Every getter reads the stored value, since the progress savers and the restore write
/// the prefs directly; setters store and raise the matching static event.
/// </summary>
public class StatisticsManager : SingletonMonoBehaviour<StatisticsManager>
{
    #region Events

    public static event Action<double> OnCoinsChanged;
    public static event Action<float> OnGemsChanged;
    public static event Action<float> OnPrestigeChanged;
    /// <summary>
    /// Current and total progress of the level stage.
    /// </summary>
    public static event Action<int, int> OnLevelProgressChanged;
    public static event Action<int> OnLevelStageChanged;
    /// <summary>
    /// Raised with true when coins are gained for the first time.
    /// </summary>
    public static event Action<bool> OnFirstCoinsTaken;

    #endregion

    /// <summary>
    /// Whether the current level's foe is alive; stored as an int under "level_state".
    /// </summary>
    public enum LevelState
    {
        Alive,
        Dead
    }

    #region Fields

    [SerializeField]
    private int forcedAdsLevelStage = 3;

    [SerializeField]
    private int newLevelsBeforeBossResult = 1;

    private float inGameSeconds;

    #endregion

    #region Mono

    protected override void Awake()
    {
        base.Awake();
        if (Instance == this)
        {
            // The count belongs to one session, so each start begins it anew.
            BossResultPopupsInCurrentSession = 0;
        }
    }

    private void Update()
    {
        inGameSeconds += Time.unscaledDeltaTime;
        if (inGameSeconds >= 60f)
        {
            inGameSeconds -= 60f;
            CustomPlayerPrefs.SetInt(GamePrefs.TOTAL_MINUTES_INGAME, TotalInGameMinutes + 1);
        }
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            CustomPlayerPrefs.Save();
        }
    }

    #endregion

    #region Currencies

    /// <summary>
    /// Every assignment raises OnCoinsChanged, even with the same value; a gain also adds to
    /// TotalCoins, and the first gain raises OnFirstCoinsTaken.
    /// </summary>
    public double Coins
    {
        get { return CustomPlayerPrefs.GetDouble(GamePrefs.COINS_KEY); }
        set
        {
            double gain = value - Coins;
            CustomPlayerPrefs.SetDouble(GamePrefs.COINS_KEY, value);
            if (gain > 0)
            {
                CustomPlayerPrefs.SetDouble(GamePrefs.TOTAL_COINS_KEY, TotalCoins + gain);
                if (!IsFirstCoinsTaken)
                {
                    CustomPlayerPrefs.SetBool(GamePrefs.FIRST_COINS_TAKEN_KEY, true);
                    if (OnFirstCoinsTaken != null)
                    {
                        OnFirstCoinsTaken(true);
                    }
                }
            }
            if (OnCoinsChanged != null)
            {
                OnCoinsChanged(value);
            }
        }
    }

    public double TotalCoins
    {
        get { return CustomPlayerPrefs.GetDouble(GamePrefs.TOTAL_COINS_KEY); }
    }

    /// <summary>
    /// The coins spent on purchases in all; the running total moves the "Big Spender" achievement.
    /// </summary>
    public double CoinsSpent
    {
        get { return CustomPlayerPrefs.GetDouble(GamePrefs.COINS_SPENT_KEY); }
        set
        {
            CustomPlayerPrefs.SetDouble(GamePrefs.COINS_SPENT_KEY, value);
            SingletonMonoBehaviour<AchievementManager>.Instance.RegisterSpendMoney((int)Math.Min(value, int.MaxValue));
        }
    }

    public bool IsFirstCoinsTaken
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.FIRST_COINS_TAKEN_KEY); }
    }

    /// <summary>
    /// A gain also adds to TotalGems; every assignment raises OnGemsChanged.
    /// </summary>
    public float Gems
    {
        get { return CustomPlayerPrefs.GetFloat(GamePrefs.GEMS_KEY); }
        set
        {
            float gain = value - Gems;
            CustomPlayerPrefs.SetFloat(GamePrefs.GEMS_KEY, value);
            if (gain > 0)
            {
                CustomPlayerPrefs.SetFloat(GamePrefs.TOTAL_GEMS_KEY, TotalGems + gain);
            }
            if (OnGemsChanged != null)
            {
                OnGemsChanged(value);
            }
        }
    }

    public float TotalGems
    {
        get { return CustomPlayerPrefs.GetFloat(GamePrefs.TOTAL_GEMS_KEY); }
    }

    /// <summary>
    /// A gain also adds to TotalPrestige; every assignment raises OnPrestigeChanged, and the
    /// "Reputation" achievement keeps the highest prestige seen.
    /// </summary>
    public float Prestige
    {
        get { return CustomPlayerPrefs.GetFloat(GamePrefs.PRESTIGE_KEY); }
        set
        {
            float gain = value - Prestige;
            CustomPlayerPrefs.SetFloat(GamePrefs.PRESTIGE_KEY, value);
            if (gain > 0)
            {
                CustomPlayerPrefs.SetFloat(GamePrefs.TOTAL_PRESTIGE_KEY, TotalPrestige + gain);
            }
            SingletonMonoBehaviour<AchievementManager>.Instance.RegisterReputation(value);
            if (OnPrestigeChanged != null)
            {
                OnPrestigeChanged(value);
            }
        }
    }

    public float TotalPrestige
    {
        get { return CustomPlayerPrefs.GetFloat(GamePrefs.TOTAL_PRESTIGE_KEY); }
    }

    #endregion

    #region Level

    /// <summary>
    /// 1-based. Setting it raises OnLevelStageChanged; reaching forcedAdsLevelStage makes forced ads
    /// available for good.
    /// </summary>
    public int LevelStage
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.LEVEL_STAGE, 1); }
        set
        {
            CustomPlayerPrefs.SetInt(GamePrefs.LEVEL_STAGE, value);
            if (value >= forcedAdsLevelStage)
            {
                CustomPlayerPrefs.SetBool(GamePrefs.IS_NEED_SHOW_ADS, true);
            }
            if (OnLevelStageChanged != null)
            {
                OnLevelStageChanged(value);
            }
        }
    }

    /// <summary>
    /// Setting it raises OnLevelProgressChanged with the total.
    /// </summary>
    public int LevelCurrentProgress
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.LEVEL_CURRENT_PROGRESS); }
        set
        {
            CustomPlayerPrefs.SetInt(GamePrefs.LEVEL_CURRENT_PROGRESS, value);
            if (OnLevelProgressChanged != null)
            {
                OnLevelProgressChanged(value, LevelTotalProgress);
            }
        }
    }

    /// <summary>
    /// Setting it raises OnLevelProgressChanged with the current progress.
    /// </summary>
    public int LevelTotalProgress
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.LEVEL_TOTAL_PROGRESS); }
        set
        {
            CustomPlayerPrefs.SetInt(GamePrefs.LEVEL_TOTAL_PROGRESS, value);
            if (OnLevelProgressChanged != null)
            {
                OnLevelProgressChanged(LevelCurrentProgress, value);
            }
        }
    }

    public bool IsBossUnlocked
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.IS_BOSS_UNLOCKED); }
        set { CustomPlayerPrefs.SetBool(GamePrefs.IS_BOSS_UNLOCKED, value); }
    }

    public float MaxDamagePerSec
    {
        get { return CustomPlayerPrefs.GetFloat(GamePrefs.MAX_DAMAGE_PER_SEC); }
        set { CustomPlayerPrefs.SetFloat(GamePrefs.MAX_DAMAGE_PER_SEC, value); }
    }

    public int KilledGirlsCount
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.KILLED_GIRLS_COUNT); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.KILLED_GIRLS_COUNT, value); }
    }

    public int KilledBossesCount
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.KILLED_BOSSES_COUNT); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.KILLED_BOSSES_COUNT, value); }
    }

    /// <summary>
    /// Whether skins marked new join the dancer pools.
    /// </summary>
    public bool IsNeedSpawnNewGirls
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.IS_NEED_SPAWN_NEW_GIRLS); }
        set { CustomPlayerPrefs.SetBool(GamePrefs.IS_NEED_SPAWN_NEW_GIRLS, value); }
    }

    #endregion

    #region Ads, popups and subscription

    /// <summary>
    /// The purchased no-ads flag; only a purchase sets it.
    /// </summary>
    public bool IsNoADSEnable
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.NO_ADS_KEY); }
        set { CustomPlayerPrefs.SetBool(GamePrefs.NO_ADS_KEY, value, true); }
    }

    /// <summary>
    /// Forced ads (interstitials, the no-ads offer) start once the player has reached
    /// forcedAdsLevelStage, and stay after a progress reset.
    /// </summary>
    public bool IsForcedAdsAvailable
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.IS_NEED_SHOW_ADS) || LevelStage >= forcedAdsLevelStage; }
    }

    /// <summary>
    /// New levels announced this session without the boss result popup.
    /// </summary>
    public int BossResultPopupsInCurrentSession
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.BOSS_RESULT_POPUPS_IN_CURRENT_SESSION); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.BOSS_RESULT_POPUPS_IN_CURRENT_SESSION, value); }
    }

    /// <summary>
    /// The boss result popup is shown for new levels once newLevelsBeforeBossResult of them have
    /// passed without it in this session.
    /// </summary>
    public bool IsNeedShowBossResult
    {
        get { return BossResultPopupsInCurrentSession >= newLevelsBeforeBossResult; }
    }

    public int FreeChestBeforeBossOpenedCount
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.FREE_CHEST_OPENED_COUNT); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.FREE_CHEST_OPENED_COUNT, value); }
    }

    /// <summary>
    /// The level stage at which the last chest was opened.
    /// </summary>
    public int LastChestLevel
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.LEVEL_FREE_CHEST_OPENED); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.LEVEL_FREE_CHEST_OPENED, value); }
    }

    public int RateUsRejectedCount
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.RATE_US_REJECTED_COUNT); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.RATE_US_REJECTED_COUNT, value); }
    }

    public int InvitesCount
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.INVITES_COUNT_KEY); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.INVITES_COUNT_KEY, value); }
    }

    public bool IsFirstSubscribeShown
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.IS_FIRST_SUBSCRIBE_SHOWN); }
        set { CustomPlayerPrefs.SetBool(GamePrefs.IS_FIRST_SUBSCRIBE_SHOWN, value); }
    }

    public bool IsFirstSubscribeBought
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.IS_FIRST_SUBSCRIBE_BOUGHT); }
        set { CustomPlayerPrefs.SetBool(GamePrefs.IS_FIRST_SUBSCRIBE_BOUGHT, value, true); }
    }

    public bool IsFirstSubscribeTrialClicked
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.IS_FIRST_SUBSCRIBE_TRIAL_CLICKED); }
        set { CustomPlayerPrefs.SetBool(GamePrefs.IS_FIRST_SUBSCRIBE_TRIAL_CLICKED, value); }
    }

    /// <summary>
    /// One free reward for a player who bought the first subscription, until it is taken: setting
    /// false records it as received.
    /// </summary>
    public bool IsFirstFoolishRewardAvailable
    {
        get { return IsFirstSubscribeBought && !CustomPlayerPrefs.GetBool(GamePrefs.IS_FIRST_FOOLISH_REWARD_RECEIVED); }
        set { CustomPlayerPrefs.SetBool(GamePrefs.IS_FIRST_FOOLISH_REWARD_RECEIVED, !value); }
    }

    #endregion

    #region Time and dates

    /// <summary>
    /// Whole minutes the game has run, over all sessions.
    /// </summary>
    public int TotalInGameMinutes
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.TOTAL_MINUTES_INGAME); }
    }

    public DateTime CurrentTime
    {
        get { return DateTime.Now; }
    }

    public DateTime LastBoosterDate
    {
        get { return CustomPlayerPrefs.GetDate(GamePrefs.LAST_BOOSTER_DATE_KEY); }
        set { CustomPlayerPrefs.SetDate(GamePrefs.LAST_BOOSTER_DATE_KEY, value); }
    }

    /// <summary>
    /// When the last booster video was watched to the end.
    /// </summary>
    public DateTime LastVideoAutotap
    {
        get { return CustomPlayerPrefs.GetDate(GamePrefs.LAST_VIDEO_AUTOTAP_DATE_KEY); }
        set { CustomPlayerPrefs.SetDate(GamePrefs.LAST_VIDEO_AUTOTAP_DATE_KEY, value); }
    }

    public DateTime LastFoolishSubscribe
    {
        get { return CustomPlayerPrefs.GetDate(GamePrefs.LAST_FOOLISH_SUBSCRIBE); }
        set { CustomPlayerPrefs.SetDate(GamePrefs.LAST_FOOLISH_SUBSCRIBE, value); }
    }

    /// <summary>
    /// When the gift now offered appeared.
    /// </summary>
    public DateTime LastGiftDate
    {
        get { return CustomPlayerPrefs.GetDate(GamePrefs.LAST_GIFT_DATE_KEY); }
        set { CustomPlayerPrefs.SetDate(GamePrefs.LAST_GIFT_DATE_KEY, value); }
    }

    /// <summary>
    /// The LastGiftDate of the last gift opened.
    /// </summary>
    public DateTime LastGiftOpenedDate
    {
        get { return CustomPlayerPrefs.GetDate(GamePrefs.LAST_GIFT_OPENED_DAY_KEY); }
        set { CustomPlayerPrefs.SetDate(GamePrefs.LAST_GIFT_OPENED_DAY_KEY, value); }
    }

    #endregion

    #region Upgrades, house, boosters

    public int GetUpgradeLevel(string key)
    {
        return CustomPlayerPrefs.GetInt(GamePrefs.UPGRADE_LEVEL_PREFIX + key);
    }

    public void SetUpgradeLevel(string key, int level)
    {
        CustomPlayerPrefs.SetInt(GamePrefs.UPGRADE_LEVEL_PREFIX + key, level);
    }

    public int GetUpgradeLevelBeforeProgressReset(string key)
    {
        return CustomPlayerPrefs.GetInt(GamePrefs.UPGRADE_LEVEL_BEFORE_PROGRESS_RESET_PREFIX + key);
    }

    public void SetUpgradeLevelBeforeProgressReset(string key, int level)
    {
        CustomPlayerPrefs.SetInt(GamePrefs.UPGRADE_LEVEL_BEFORE_PROGRESS_RESET_PREFIX + key, level);
    }

    public bool GetIsOpenUpgrade(string key)
    {
        return CustomPlayerPrefs.GetBool(GamePrefs.UPGRADE_IS_OPEN_PREFIX + key);
    }

    public void SetUpgradeIsOpen(string key, bool isOpen)
    {
        CustomPlayerPrefs.SetBool(GamePrefs.UPGRADE_IS_OPEN_PREFIX + key, isOpen);
    }

    public bool GetIsNewUpgrade(string key)
    {
        return CustomPlayerPrefs.GetBool(GamePrefs.UPGRADE_IS_NEW_PREFIX + key);
    }

    public void SetUpgradeIsNew(string key, bool isNew)
    {
        CustomPlayerPrefs.SetBool(GamePrefs.UPGRADE_IS_NEW_PREFIX + key, isNew);
    }

    /// <summary>
    /// Stored under "house_element_" plus the key, which LocationHouseElement reads directly.
    /// </summary>
    public int GetHouseUpgradeLevel(string key)
    {
        return CustomPlayerPrefs.GetInt(GamePrefs.HOUSE_ELEMENT_LEVEL_PREFIX + key);
    }

    public void SetHouseUpgradeLevel(string key, int level)
    {
        CustomPlayerPrefs.SetInt(GamePrefs.HOUSE_ELEMENT_LEVEL_PREFIX + key, level);
    }

    public bool GetIsNewHouseUpgrade(string key)
    {
        return CustomPlayerPrefs.GetBool(GamePrefs.HOUSE_ELEMENT_IS_NEW_PREFIX + key);
    }

    public void SetHouseUpgradeIsNew(string key, bool isNew)
    {
        CustomPlayerPrefs.SetBool(GamePrefs.HOUSE_ELEMENT_IS_NEW_PREFIX + key, isNew);
    }

    /// <summary>
    /// Key is one of BoosterKeys.
    /// </summary>
    public int GetBoosterLevel(string key)
    {
        return CustomPlayerPrefs.GetInt(GamePrefs.BOOSTER_LEVEL_PREFIX + key);
    }

    /// <summary>
    /// Boosters of a type the player holds (earned in chests and gifts) to start later.
    /// </summary>
    public int GetBoosterCount(ActionBoosterType type)
    {
        return CustomPlayerPrefs.GetInt(BoosterCountKey(type));
    }

    public void ChangeBoosterCount(ActionBoosterType type, int change)
    {
        CustomPlayerPrefs.SetInt(BoosterCountKey(type), GetBoosterCount(type) + change);
    }

    /// <summary>
    /// Seconds of the x2 cash booster the player holds.
    /// </summary>
    public int DoubleDamageBoosterDuration
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.DOUBLE_DAMAGE_BOOSTER_DURATION); }
        set { CustomPlayerPrefs.SetInt(GamePrefs.DOUBLE_DAMAGE_BOOSTER_DURATION, value); }
    }

    /// <summary>
    /// Each booster type may be started once for free; true until that is used.
    /// </summary>
    public bool GetIsFreeBoosterAvailable(ActionBoosterType type)
    {
        return CustomPlayerPrefs.GetBool(GamePrefs.IS_FREE_BOOSTER_AVAILABLE + "_" + type, true);
    }

    public void SetIsFreeBoosterAvailable(ActionBoosterType type, bool isAvailable)
    {
        CustomPlayerPrefs.SetBool(GamePrefs.IS_FREE_BOOSTER_AVAILABLE + "_" + type, isAvailable);
    }

    /// <summary>
    /// When the type's offer cycle began; CustomPlayerPrefs.DEFAULT_DATE until set.
    /// </summary>
    public DateTime GetLastBoosterCurrencySequenceDate(ActionBoosterType type)
    {
        return CustomPlayerPrefs.GetDate(GamePrefs.LAST_BOOSTER_CURRENCY_SEQUENCE_DATE + "_" + type);
    }

    public void SetLastBoosterCurrencySequenceDate(ActionBoosterType type, DateTime date)
    {
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_BOOSTER_CURRENCY_SEQUENCE_DATE + "_" + type, date);
    }

    private static string BoosterCountKey(ActionBoosterType type)
    {
        switch (type)
        {
            case ActionBoosterType.Autotap:
                return GamePrefs.MONEY_GUN_BOOSTERS_COUNT_KEY;
            case ActionBoosterType.MoneyRain:
                return GamePrefs.MONEY_RAIN_BOOSTERS_COUNT_KEY;
            case ActionBoosterType.GoldenBucks:
                return GamePrefs.INCREASED_DAMAGE_BOOSTERS_COUNT_KEY;
            default:
                return type + "_boosters_count_key";
        }
    }

    #endregion

    #region Achievements, tutorial, shop

    public int GetAchievementLevel(string key)
    {
        return CustomPlayerPrefs.GetInt(GamePrefs.ACHIEVEMENT_LEVEL_PREFIX + key);
    }

    public void SetAchievementLevel(string key, int level)
    {
        CustomPlayerPrefs.SetInt(GamePrefs.ACHIEVEMENT_LEVEL_PREFIX + key, level);
    }

    public double GetAchievementProgress(string key)
    {
        return CustomPlayerPrefs.GetDouble(GamePrefs.ACHIEVEMENT_PROGRESS_PREFIX + key);
    }

    public void SetAchievementProgress(string key, double progress)
    {
        CustomPlayerPrefs.SetDouble(GamePrefs.ACHIEVEMENT_PROGRESS_PREFIX + key, progress);
    }

    /// <summary>
    /// The last achievement level whose reward was taken; 0 for none.
    /// </summary>
    public int LastAchievementLevelRewardTaken(string key)
    {
        return CustomPlayerPrefs.GetInt(GamePrefs.ACHIEVEMENT_REWARD_TAKEN_PREFIX + key);
    }

    public void TakeAchievementLevelReward(string key, int level)
    {
        CustomPlayerPrefs.SetInt(GamePrefs.ACHIEVEMENT_REWARD_TAKEN_PREFIX + key, level);
    }

    public bool GetTutorialStepPass(string key)
    {
        return CustomPlayerPrefs.GetBool(GamePrefs.TUTORIAL_STEP_PASS_PREFIX + key);
    }

    public void SetTutorialStepPass(string key, bool isPassed)
    {
        CustomPlayerPrefs.SetBool(GamePrefs.TUTORIAL_STEP_PASS_PREFIX + key, isPassed);
    }

    public bool GetIsShopContentBought(string key)
    {
        return CustomPlayerPrefs.GetBool(GamePrefs.IS_SHOP_CONTENT_BOUGHT_KEY + key);
    }

    public void SetIsShopContentBought(string key, bool isBought)
    {
        CustomPlayerPrefs.SetBool(GamePrefs.IS_SHOP_CONTENT_BOUGHT_KEY + key, isBought, true);
    }

    #endregion

    #region Analytics

    public void SendAnalytics(string eventName, Dictionary<string, object> parameters = null)
    {
        LLAnalyticsManager.SendEvent(eventName, parameters);
    }

    /// <summary>
    /// The value goes under the event's own name, e.g. "Mansion_level" = 12.
    /// </summary>
    public void SendAnalytics(string eventName, int value)
    {
        SendAnalytics(eventName, new Dictionary<string, object> { { eventName, value } });
    }

    /// <summary>
    /// A booster started for gems or, with isVideo, for a watched video.
    /// </summary>
    public void SendBoosterAnalytics(ActionBoosterType type, bool isVideo)
    {
        SendAnalytics("Booster_start", new Dictionary<string, object>
        {
            { "booster", type.ToString() },
            { "currency", isVideo ? "video" : "gems" },
            { "level", LevelStage }
        });
    }

    /// <summary>
    /// Counts the reputation chest bought and reports it with the count and the stage.
    /// </summary>
    public void SendChestBoughtAnalytics()
    {
        int count = CustomPlayerPrefs.GetInt(GamePrefs.REPUTATION_CHESTS_BOUGHT_COUNT_KEY) + 1;
        CustomPlayerPrefs.SetInt(GamePrefs.REPUTATION_CHESTS_BOUGHT_COUNT_KEY, count);
        SendAnalytics("Reputation_chest_bought", new Dictionary<string, object>
        {
            { "count", count },
            { "level", LevelStage }
        });
    }

    /// <summary>
    /// Records the gift opened (its type and the running count) and reports it.
    /// </summary>
    public void SendGiftAnalytics(GiftType type)
    {
        int count = CustomPlayerPrefs.GetInt(GamePrefs.TOTAL_GIFT_COUNT_KEY) + 1;
        CustomPlayerPrefs.SetInt(GamePrefs.TOTAL_GIFT_COUNT_KEY, count);
        CustomPlayerPrefs.SetInt(GamePrefs.LAST_GIFT_TYPE_KEY, (int)type);
        SendAnalytics("Gift_opened", new Dictionary<string, object>
        {
            { "type", type.ToString() },
            { "count", count }
        });
    }

    public void SendPurchaseEvent(string productID, string transactionID, double price)
    {
        SendAnalytics("Purchase", new Dictionary<string, object>
        {
            { "product", productID },
            { "transaction", transactionID },
            { "price", price }
        });
    }

    /// <summary>
    /// The store's purchase data and signature go with the event, for the service to verify.
    /// </summary>
    public void SendPurchaseEventAndroid(string productID, double price, string purchaseData, string signature, string currencyCode)
    {
        SendAnalytics("Purchase", new Dictionary<string, object>
        {
            { "product", productID },
            { "price", price },
            { "currency", currencyCode },
            { "purchase_data", purchaseData },
            { "signature", signature }
        });
    }

    #endregion
}
