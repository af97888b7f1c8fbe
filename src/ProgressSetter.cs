/*
 * Copies a player's progress from one ProgressSaver, the loader, to another, the saver.
 * CollectAllProgress clears six typed dictionaries and refills them from the loader for a fixed
 * list of keys and for keys found by reflection over constant-holding classes; the first read of a
 * key wins. CollectUserProgress reads the house upgrades and the level counters into fields.
 * SaveProgress then writes the dictionaries and those fields to the saver and flushes once. Both
 * collect steps must run before SaveProgress, because upgradeHouseData stays null until
 * CollectUserProgress fills it. SaveProgress writes only when the loader reports that its progress
 * is available, and reports the outcome through two events.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class ProgressSetter
{
    // Delegates.
    public event Action OnProgressSaveError;
    public event Action OnProgressSave;

    // Dictionaries.
    protected Dictionary<string, DateTime> dates;
    protected Dictionary<string, bool> bools;
    protected Dictionary<string, string> strings;
    protected Dictionary<string, int> ints;
    protected Dictionary<string, float> floats;
    protected Dictionary<string, double> doubles;
    /// <summary>
    /// Values are read only from currentLoader and written only to currentSaver. Create checks just
    /// the saver, so a null loader fails when it is first used.
    /// </summary>
    private ProgressSaver currentSaver;
    private ProgressSaver currentLoader;

    // Fields.
    protected int levelCount;
    protected int levelProgress;
    protected int levelHouseCount;
    protected int levelPrestigeCount;

    // House Data.
    protected List<UpgradeHouseElementInfo> upgradeHouseData;
    private List<string> upgradeKeys;
    private StringBuilder stringBuilder;

    public int LevelCount
    {
        get { return levelCount; }
    }

    /// <summary>
    /// Recomputes the total each time it is read, for example levels 2, 0 and 5 give 7. Reading it
    /// before CollectUserProgress throws, because upgradeHouseData is still null then.
    /// </summary>
    public int LevelHouseCount
    {
        get
        {
            levelHouseCount = 0;

            for (int i = 0; i < upgradeHouseData.Count; i++)
            {
                levelHouseCount += upgradeHouseData[i].upgradeLevel;
            }

            return levelHouseCount;
        }
    }

    public int LevelPrestigeCount
    {
        get { return levelPrestigeCount; }
    }

    public List<UpgradeHouseElementInfo> UpgradeHouseData
    {
        get { return upgradeHouseData; }
    }

    /// <summary>
    /// Built on first use from the constant string values of HouseUpgradeKeys and then cached, so
    /// later reads return the same list instance.
    /// </summary>
    public List<string> UpgradeKeys
    {
        get
        {
            if (upgradeKeys == null)
            {
                upgradeKeys = new List<string>();
                string[] upgrades = GetStringsFields(typeof(HouseUpgradeKeys));
                for (int i = 0; i < upgrades.Length; i++)
                {
                    upgradeKeys.Add(upgrades[i]);
                }
            }
            return upgradeKeys;
        }
    }

    //Constructors.
    private ProgressSetter(ProgressSaver saver, ProgressSaver loader)
    {
        this.currentSaver = saver;
        this.currentLoader = loader;
        levelCount = 0;
        levelPrestigeCount = 0;
        upgradeHouseData = null;
        bools = new Dictionary<string, bool>();
        strings = new Dictionary<string, string>();
        ints = new Dictionary<string, int>();
        floats = new Dictionary<string, float>();
        dates = new Dictionary<string, DateTime>();
        doubles = new Dictionary<string, double>();
        stringBuilder = new StringBuilder();
    }

    //Factory.
    public static ProgressSetter Create(ProgressSaver saver, ProgressSaver loader)
    {
        if (saver != null)
        {
            return new ProgressSetter(saver, loader);
        }

        return null;
    }

    /// <summary>
    /// Passes UpgradeKeys to the loader so that it returns one house entry for each known upgrade
    /// key.
    /// </summary>
    public void CollectUserProgress()
    {
        upgradeHouseData = currentLoader.GetUpgradeHouseData(UpgradeKeys);
        levelPrestigeCount = currentLoader.GetLevelPrestigeCount();
        levelProgress = currentLoader.GetLevelCurrentProgress();
        levelCount = currentLoader.GetLevelCount();
    }

    public void SaveProgress()
    {
        if (currentLoader.IsProgressAvailable)
        {
            // Every value is written with saveImmediately false, and the single currentSaver.Save
            // at the end flushes them all. TryGetValue always succeeds here, because each key
            // comes from the same dictionary that is being iterated.
            foreach (string key in dates.Keys)
            {
                DateTime value;
                if (dates.TryGetValue(key, out value))
                {
                    currentSaver.SetDate(key, value, false);
                }
            }

            foreach (string key in bools.Keys)
            {
                bool value;
                if (bools.TryGetValue(key, out value))
                {
                    currentSaver.SetBool(key, value, false);
                }
            }

            foreach (string key in strings.Keys)
            {
                string value;
                if (strings.TryGetValue(key, out value))
                {
                    currentSaver.SetString(key, value, false);
                }
            }

            foreach (string key in ints.Keys)
            {
                int value;
                if (ints.TryGetValue(key, out value))
                {
                    currentSaver.SetInt(key, value, false);
                }
            }

            foreach (string key in floats.Keys)
            {
                float value;
                if (floats.TryGetValue(key, out value))
                {
                    currentSaver.SetFloat(key, value, false);
                }
            }
            
            foreach (string key in doubles.Keys)
            {
                double value;
                if (doubles.TryGetValue(key, out value))
                {
                    currentSaver.SetDouble(key, value, false);
                }
            }

            // Upgrades.
            currentSaver.SetUpgradeHouseData(upgradeHouseData);
            currentSaver.SetLevelPrestigeCount(levelPrestigeCount, false);
            currentSaver.SetLevelCount(levelCount, false);
            currentSaver.SetLevelCurrentProgress(levelProgress, false);
            currentSaver.Save();
            if (OnProgressSave != null)
            {
                OnProgressSave();
            }
        }
        else
        {
            if (OnProgressSaveError != null)
            {
                OnProgressSaveError();
            }
        }
    }

    /// <summary>
    /// The Set helpers called here read from the loader rather than write to it. Each key is read
    /// only on its first call, so repeated keys such as "is_boss_unlocked" and "level_dancer_state"
    /// keep the value from their first read. A default argument is used only when the loader has no
    /// stored value.
    /// </summary>
    public void CollectAllProgress()
    {
        dates.Clear();
        bools.Clear();
        strings.Clear();
        ints.Clear();
        floats.Clear();
        doubles.Clear();
        StuffUtility.Clear(stringBuilder);

        SetBool("invites_gems_available", false);

        // Friends.
        SetInt("invites_count_key", 0);

        // Daily reward
        SetDate("last_game_date_key");

        // Shop ads remove.
        SetBool("no_ads", false);

        // Coins and Gems
        SetDouble("total_coins", 0);
        SetDouble("coins");

        SetFloat("total_gems");
        SetFloat("gems");

        // The stage defaults to 1 rather than 0 when the loader has nothing stored for it.
        SetInt("level_stage", 1);
        SetInt("level_dancer_state", (int)DancingState.Idle);
        SetInt("level_current_progress");
        SetInt("level_total_progress");
        SetInt("level_state", (int)StatisticsManager.LevelState.Alive);
        SetBool("is_boss_unlocked");
        SetDate("first_game_date_key");

        // Rewards
        SetDate("last_reward_date_key");
        SetDate("last_video_autotap_date_key");
        SetDate("last_video_money_rain_date_key");

        // Gift.
        SetDate("last_gift_date_key");
        SetInt("last_gift_type_key");
        SetInt("total_gift_count_key");

        //Rate us.
        SetInt("rate_us_rejected_count");
        SetInt("subscribe_rejected_count");

        SetBool("first_gems_taken_key");
        SetBool("first_coins_taken_key");
        SetInt("last_reward_level");
        SetBool("is_boss_unlocked");

        // Options.
        SetInt("Music");
        SetInt("Sounds");

        // Statistics.
        SetFloat("max_damage_per_sec", StatisticsManager.Instance.MaxDamagePerSec);
        SetInt("killed_girls_count");
        SetInt("killed_bosses_count");

        // Rate.
        SetInt("rate_itunes_key", CustomPlayerPrefs.GetInt("rate_itunes_key", 0));

        // Subscription.
        SetBool("user_subscribe_key", false);

        // Boosters.
        SetDate("last_booster_date_key");

        // Tutorial
        SetBool("was_first_upgrade", false);
        SetBool("was_tutorial_passed", false);
        SetBool("was_first_shop_purchase", false);
        SetBool("was_first_video_for_booster_watched", false);
        SetBool("was_first_gems_for_booster_spended", false);
        SetBool("was_first_purchase_gems", false);

        // Reputation
        SetInt("reputation_chests_bought_count", CustomPlayerPrefs.GetInt("reputation_chests_bought_count", 0));

        // Analytics.
        SetInt("video_showed_count");
        SetInt("video_full_watched_count");
        SetInt("inverstitial_showed_count");
        SetInt("inverstitial_full_watched_count");
        SetInt("free_gifts_opend_count");
        SetInt("ads_gifts_opened_count");
        SetInt("free_gifts_opened_per_day_count");
        SetInt("ads_gifts_opened_per_day_count");
        SetDate("last_gift_opened_day");

        // Daily gift.
        SetInt("current_daily_gift_number");
        SetInt("completed_daily_gifts_sequences");
        SetDate("last_daily_gift_date");
        SetDate("last_gift_chest_date");

        // First menu purchase.
        SetBool("was_first_menu_purchase");

        // Pop-up buttons.
        SetBool("additional_boss_time");
        SetBool("x2_damage");
        SetBool("x2_reputation");
        SetBool("is_need_spawn_new_girls");
        SetBool("is_can_used_twerk_girls");
        SetBool("is_need_show_diamond_button");
        SetBool("is_need_show_cross_promo");
        SetBool("interstitial_boss_popup");
        SetBool("is_need_show_ads");

        // Foolish subscribe.
        SetBool("is_first_subscribe_shown");
        SetBool("is_first_subscribe_bought");
        SetBool("is_first_foolish_reward_received");
        SetInt("total_minutes_ingame");
        SetDate("last_foolish_subscribe");
        SetDate("last_likes_comments");

        // Gifts.
        SetInt("money_gun_boosters_count_key");
        SetInt("money_rain_boosters_count_key");
        SetInt("double_damage_booster_duration");
        SetInt("increased_damage_boosters_count_key");

        // Notifications.
        SetInt("boss_result_popups_in_current_session");
        SetInt("boss_result_popups_after_progress_reset");

        // Free chest.
        SetInt("level_free_chest_opened");
        SetInt("free_chest_opened_count");

        // Upgrades.
        string[] upgrades = GetStringsFields(typeof(UpgradeKeys));
        for (int i = 0; i < upgrades.Length; i++)
        {
            string key = upgrades[i];
            SetBool("upgrade_is_open_" + key, StatisticsManager.Instance.GetIsOpenUpgrade(key));
            SetBool("upgrade_is_new_" + key, StatisticsManager.Instance.GetIsNewUpgrade(key));
            SetInt("upgrade_level_" + key, StatisticsManager.Instance.GetUpgradeLevel(key));
            SetInt("upgrade_level_before_progress_reset_" + key, StatisticsManager.Instance.GetUpgradeLevelBeforeProgressReset(key));
        }

        string[] boosterKeys = GetStringsFields(typeof(BoosterKeys));
        for (int i = 0; i < boosterKeys.Length; i++)
        {
            string key = boosterKeys[i];
            SetInt("booster_level_" + key, StatisticsManager.Instance.GetBoosterLevel(key));
        }

        // Achievements.
        List<Achievement> achievements = AchievementManager.Instance.Achievements;
        for (int i = 0; i < achievements.Count; i++)
        {
            string achievement = achievements[i].AchievementKey;
            SetInt("achievement_reward_taken_" + achievement, StatisticsManager.Instance.LastAchievementLevelRewardTaken(achievement));
            SetInt("achievement_level_" + achievement, StatisticsManager.Instance.GetAchievementLevel(achievement));
            SetDouble("achievement_progress_" + achievement, StatisticsManager.Instance.GetAchievementProgress(achievement));
        }

        // Steps
        string[] stepKeys = GetStringsFields(typeof(TutorialKeys));
        for (int i = 0; i < stepKeys.Length; i++)
        {
            SetBool("tutorial_pass_" + stepKeys[i], StatisticsManager.Instance.GetTutorialStepPass(stepKeys[i]));
        }

        // Shop
        string[] shopKeys = GetStringsFields(typeof(ShopContentKeys));
        for (int i = 0; i < shopKeys.Length; i++)
        {
            SetBool("is_shop_content_bought_" + shopKeys[i], StatisticsManager.Instance.GetIsShopContentBought(shopKeys[i]));
        }

        // "level_dancer_state" is already in ints from the earlier call, so this call leaves that
        // value unchanged.
        SetInt("level_dancer_state", (int)DancingState.Idle);
    }

    /// <summary>
    /// Adds a key only when it is absent, which is what makes the first read of a key win. Each
    /// value read is logged.
    /// </summary>
    private void SetBool(string key, bool defaultValue = false)
    {
        if (!bools.ContainsKey(key))
        {
            bool value = currentLoader.GetBool(key, defaultValue);
            CustomDebug.Log("set bool : key : " + key + " value: " + value);
            bools.Add(key, value);
        }
    }

    private void SetDate(string key)
    {
        if (!dates.ContainsKey(key))
        {
            DateTime value = currentLoader.GetDate(key);
            CustomDebug.Log("set DateTime : key : " + key + " value: " + value);
            dates.Add(key, value);
        }
    }

    private void SetFloat(string key, float defaultValue = 0)
    {
        if (!floats.ContainsKey(key))
        {
            float value = currentLoader.GetFloat(key, defaultValue);
            CustomDebug.Log("set float : key : " + key + " value: " + value);
            floats.Add(key, value);
        }
    }

    private void SetDouble(string key, double defaultValue = 0)
    {
        if (!doubles.ContainsKey(key))
        {
            double value = currentLoader.GetDouble(key, defaultValue);
            CustomDebug.Log("set float : key : " + key + " value: " + value);
            doubles.Add(key, value);
        }
    }

    private void SetInt(string key, int defaultValue = 0)
    {
        if (!ints.ContainsKey(key))
        {
            int value = currentLoader.GetInt(key, defaultValue);
            CustomDebug.Log("set int : key : " + key + " value: " + value);
            ints.Add(key, value);
        }
    }

    private void SetString(string key)
    {
        if (!strings.ContainsKey(key))
        {
            string value = currentLoader.GetString(key);
            CustomDebug.Log("set string : key : " + key + " value: " + value);
            strings.Add(key, value);
        }
    }

    /// <summary>
    /// Returns the values of the public static literal fields of the given type, which means its
    /// const fields; static readonly fields are excluded by the IsInitOnly check. A const with the
    /// value "a" yields "a". A null type returns null, and callers that index the result would then
    /// throw.
    /// </summary>
    private string[] GetStringsFields(Type sourceClassConstFields)
    {
        if (sourceClassConstFields != null)
        {
            List<string> result = new List<string>();
            FieldInfo[] fieldInfoArray = sourceClassConstFields.GetFields(BindingFlags.Static | BindingFlags.Public);
            foreach (FieldInfo fieldInfo in fieldInfoArray)
            {
                if (fieldInfo.IsLiteral && !fieldInfo.IsInitOnly)
                {
                    object rawValue = fieldInfo.GetRawConstantValue();
                    if (rawValue != null)
                    {
                        result.Add(rawValue.ToString());
                    }
                }
            }
            return result.ToArray();
        }
        return null;
    }
}
