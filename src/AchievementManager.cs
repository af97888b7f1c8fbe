/*
 * Keeps one runtime registry of achievements, built in Awake from the AchievementsList asset. Each
 * non-null entry whose key is not yet taken goes into a key lookup and is initialized.
 * FillAchievements then resolves a fixed set of keys into fields, so the Register methods update
 * progress without a lookup. Game code reports events through those Register methods: most add to
 * progress, and a few set it outright or only raise it. When progress restoring finishes, every
 * listed achievement is initialized again, and any achievement level-up plays the achievement
 * sound.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 414
public class AchievementManager : SingletonMonoBehaviour<AchievementManager>
{
    private Achievement cachedTapAchievement;
    private Achievement cachedReputationAchievement;
    private Achievement cachedMoneySpendAchievement;
    private Achievement cachedStandardVictoryAchievement;
    private Achievement cachedBossVictoryAchievement;
    private Achievement cachedFunnyVictoryAchievement;
    private Achievement cachedClothesUpgradeAchievement;
    private Achievement cachedMoneyUpgradeAchievement;
    private Achievement cachedMoneyGunAchievement;
    private Achievement cachedMoneyRainAchievement;
    private Achievement cachedFullClothesUpgradeAchievement;
    private Achievement cachedMoneyDominationUpgradeAchievement;
    private Achievement cachedLocationOpeningAchievement;
    private Achievement cachedVidioGiftAchievement;
    private Achievement cachedReputationChestAchievement;

    /// <summary>
    /// Filled only in Awake. For a duplicated key the first entry wins, and later duplicates stay
    /// in the achievements list but GetAchievement cannot reach them.
    /// </summary>
    private Dictionary<string, Achievement> cachedAchievements = new Dictionary<string, Achievement>();

    private List<Achievement> achievements;
    public List<Achievement> Achievements
    {
        get
        {
            return achievements;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Copies the asset's list into a new list, so the manager's list is separate from the
        // asset's, though both hold the same Achievement objects.
        achievements = new List<Achievement>(ScriptableSingleton<AchievementsList>.Instance.Achievements);
        for (int i = 0, count = achievements.Count; i < count; i++)
        {
            var currentAchievement = achievements[i];
            // A null entry or an already added key skips both the lookup and Initialize and only
            // logs a warning. The null test must come first, because reading the key of a null
            // entry would throw.
            if (currentAchievement != null && !cachedAchievements.ContainsKey(currentAchievement.AchievementKey))
            {
                cachedAchievements.Add(currentAchievement.AchievementKey, currentAchievement);
                currentAchievement.Initialize();
            }
            else
            {
                CustomDebug.LogWarning("upgrade warning");
            }
        }

        // Must run after the loop, since every cached field comes from the lookup built above. A
        // key missing from the asset leaves its field null, and the matching Register call would
        // then throw.
        FillAchievements();
    }

    private void OnEnable()
    {
        // These are static events, so the handlers must be removed in OnDisable or a disabled
        // manager would keep receiving them.
        Achievement.OnUpgrade += Achievement_OnUpgrade;
        RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
    }

    private void OnDisable()
    {
        Achievement.OnUpgrade -= Achievement_OnUpgrade;
        RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
    }

    public void RegisterTap(int count)
    {
        cachedTapAchievement.Progress += count;
    }

    /// <summary>
    /// Reputation progress only goes up: with progress at 120, a report of 100 is ignored and a
    /// report of 150 sets it to 150.
    /// </summary>
    public void RegisterReputation(double count)
    {
        if (cachedReputationAchievement.Progress < count)
        {
            cachedReputationAchievement.Progress = count;
        }
    }

    public void RegisterSpendMoney(int count)
    {
        // The count replaces earlier progress instead of adding to it.
        cachedMoneySpendAchievement.Progress = count;
    }

    public void RegisterStandardVictory(int count)
    {
        cachedStandardVictoryAchievement.Progress += count;
    }

    public void RegisterBossVictory(int count)
    {
        cachedBossVictoryAchievement.Progress += count;
    }

    public void RegisterFunnyVictory(int count)
    {
        cachedFunnyVictoryAchievement.Progress += count;
    }

    public void RegisterClothesUpgrade(int count)
    {
        cachedClothesUpgradeAchievement.Progress += count;
    }

    public void RegisterMoneyUpgrade(int count)
    {
        cachedMoneyUpgradeAchievement.Progress += count;
    }

    public void RegisterMoneyGunUse(int count)
    {
        cachedMoneyGunAchievement.Progress += count;
    }

    public void RegisterMoneyRainUse(int count)
    {
        cachedMoneyRainAchievement.Progress += count;
    }

    public void RegisterSkinUpgradeLevel(int count)
    {
        // Like money spending, this overwrites progress with the given value instead of adding to
        // it.
        cachedFullClothesUpgradeAchievement.Progress = count;
    }

    public void RegisterMoneyDenominationOpening(int count)
    {
        cachedMoneyDominationUpgradeAchievement.Progress += count;
    }

    public void RegisterLocationOpening(int count)
    {
        cachedLocationOpeningAchievement.Progress += count;
    }

    public void RegisterReputationChestOpening(int count)
    {
        cachedReputationChestAchievement.Progress += count;
    }

    /// <summary>
    /// Returns null for an unknown key and logs an error naming that key, so callers must handle a
    /// null result.
    /// </summary>
    public Achievement GetAchievement(string achievementKey)
    {
        Achievement result = null;
        cachedAchievements.TryGetValue(achievementKey, out result);
        if (result == null)
        {
            CustomDebug.LogError("achievement : " + achievementKey);
        }
        return result;
    }

    private void FillAchievements()
    {
        cachedTapAchievement = GetAchievement("tap_achievement");
        cachedReputationAchievement = GetAchievement("reputation_achievement");
        cachedMoneySpendAchievement = GetAchievement("money_spend_achievement");
        cachedStandardVictoryAchievement = GetAchievement("standard_victory_achievement");
        cachedBossVictoryAchievement = GetAchievement("boss_victory_achievement");
        cachedFunnyVictoryAchievement = GetAchievement("funny_victory_achievement");
        cachedClothesUpgradeAchievement = GetAchievement("clothes_upgrade_achievement");
        cachedMoneyUpgradeAchievement = GetAchievement("money_upgrade_achievement");
        cachedMoneyGunAchievement = GetAchievement("moneygun_count_achievement");
        cachedMoneyRainAchievement = GetAchievement("moneyrain_count_achievement_");
        cachedFullClothesUpgradeAchievement = GetAchievement("full_clothes_upgrade_achievement");
        cachedMoneyDominationUpgradeAchievement = GetAchievement("money_denomination_upgrade_achievement");
        cachedLocationOpeningAchievement = GetAchievement("location_opening_achievement");
        cachedReputationChestAchievement = GetAchievement("reputation_chest_achievement");
    }

    private void RestoreProgressPopup_OnProgressRestored()
    {
        // Runs Initialize again on every list entry, including duplicates skipped in Awake. The
        // lookup and cached fields point at the same objects, so they need no rebuild.
        for (int i = 0, count = achievements.Count; i < count; i++)
        {
            var currentAchievement = achievements[i];
            if (currentAchievement != null)
            {
                currentAchievement.Initialize();
            }
            else
            {
                CustomDebug.LogWarning("upgrade warning");
            }
        }
    }

    private void Achievement_OnUpgrade(string achievementKey, int level)
    {
        // Key and level are ignored, so every upgrade of any achievement plays the same sound.
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("achievement", null);
    }
}
#pragma warning restore 414
