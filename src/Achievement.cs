/*
 * Tracks one achievement's progress and level through StatisticsManager, which keeps every
 * persisted value under achievementKey. The serialized steps list sets the progress count and gem
 * reward for each level. Initialize fills the cached current and next steps. Setting Progress
 * compares the new value with the next step's count, raises the level, recomputes the steps and
 * fires OnUpgrade. GetReward pays the gems for the levels reached since the last claim, records
 * the claim and fires OnGetReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Achievement : MonoBehaviour {
    [SerializeField]
    [Enum(typeof(AchievementKeys))]
    private string achievementKey;
    [SerializeField]
    [Enum(typeof(AchievementsID))]
    private string achievementID;
    [SerializeField]
    private string iconName;
    [SerializeField]
    private string nameLocalizationKey;
    [SerializeField]
    private string descriptionLocalizationKey;
    [SerializeField]
    private string descriptionCompleteLocalizationKey;
    [SerializeField]
    private List<AchievementStep> steps = new List<AchievementStep>();

    /// <summary>
    /// Step whose level equals the stored level. It is null until CalculateSteps runs, and also
    /// when no step has that level, such as level 0 when the steps start at 1.
    /// </summary>
    private AchievementStep currentAchievementStep;

    /// <summary>
    /// Step one level above the current one. It is null at the top level, which stops further
    /// upgrades in the Progress setter.
    /// </summary>
    private AchievementStep nextAchievementStep;

    public static event Action<string, int> OnUpgrade;

    public static event Action<string> OnGetReward;

    public string AchievementID {
        get {
            return achievementID;
        }
    }

    public string IconName {
        get {
            return iconName;
        }
    }

    /// <summary>
    /// Returns the step matching the last claimed level, but only while a newer level is still
    /// unclaimed. If nothing has been claimed and no step has that level, Find yields null.
    /// </summary>
    public AchievementStep LastRewardStep {
        get {
            if(currentAchievementStep != null) {
                int lastRewardLevel = StatisticsManager.Instance.LastAchievementLevelRewardTaken(achievementKey);
                if(lastRewardLevel < currentAchievementStep.level) {
                    return steps.Find(obj => obj.level == lastRewardLevel);
                }
            }
            return null;
        }
    }

    public AchievementStep NextRewardStep {
        get {
            return nextAchievementStep;
        }
    }

    public AchievementStep CurrentRewardStep {
        get {
            return currentAchievementStep;
        }
    }

    /// <summary>
    /// True when the stored level is above the last level whose reward was taken. For example,
    /// level 3 with level 1 claimed gives true.
    /// </summary>
    public bool IsRewardAvailable {
        get {
            if(currentAchievementStep != null) {
                return StatisticsManager.Instance.LastAchievementLevelRewardTaken(achievementKey) < currentAchievementStep.level;
            }
            return false;
        }
    }

    public string AchievementKey {
        get {
            return achievementKey;
        }
    }

    public string AchievementName {
        get {
            return LocalisationManager.Instance.GetTextByKey(nameLocalizationKey);
        }
    }

    public string AchievementDescription {
        get {
            return LocalisationManager.Instance.GetTextByKey(descriptionLocalizationKey);
        }
    }

    public string AchievementCompleteDescription {
        get {
            return LocalisationManager.Instance.GetTextByKey(descriptionCompleteLocalizationKey);
        }
    }

    public int AchievementLevel {
        get {
            return StatisticsManager.Instance.GetAchievementLevel(achievementKey);
        }
        set {
            StatisticsManager.Instance.SetAchievementLevel(achievementKey, value);
        }
    }

    public double Progress {
        get {
            return StatisticsManager.Instance.GetAchievementProgress(achievementKey);
        }
        // Checks the new value against the next step before storing it, so each assignment raises
        // at most one level. With counts 10 and 50 at level 0, setting 60 reaches level 1 only;
        // level 2 comes on the next assignment of 50 or more.
        set {
            if(nextAchievementStep != null && nextAchievementStep.count <= value) {
                AchievementLevel++;
                // Recomputes the cached steps right after the level change, so OnUpgrade listeners
                // and the next comparison see the new level.
                CalculateSteps();
                if(OnUpgrade != null) {
                    OnUpgrade.Invoke(achievementKey, AchievementLevel);
                }
                // Reports to Game Center only when level 1 is reached and only when an ID is set.
                if(!string.IsNullOrEmpty(AchievementID) && AchievementLevel == 1) {
                    GameCenterManager.Instance.ReportAchievementCollected(AchievementID);
                }
            }
            // Progress is stored as given whether or not a level was gained.
            StatisticsManager.Instance.SetAchievementProgress(achievementKey, value);
        }
    }

    /// <summary>
    /// Adds rewardGemsCount over list indices from the last claimed level up to the current level
    /// minus one, which relies on steps[i] holding level i + 1. With last claimed 0 and level 3, it
    /// adds steps[0], steps[1] and steps[2]. It reads CurrentRewardStep.level, so a current step
    /// has to exist, which GetReward checks first.
    /// </summary>
    public float CurrentReward {
        get {
            int lastRewardLevel = StatisticsManager.Instance.LastAchievementLevelRewardTaken(achievementKey);
            float reward = 0;
            for(int i = lastRewardLevel; i < CurrentRewardStep.level; i++) {
                reward += steps[i].rewardGemsCount;
            }
            return reward;
        }
    }

    /// <summary>
    /// Has to run before the step properties, GetReward or the Progress setter are used, since they
    /// read the cached steps.
    /// </summary>
    public void Initialize() {
        CalculateSteps();
    }

    private void CalculateSteps() {
        int currentLevel = AchievementLevel;
        currentAchievementStep = steps.Find(obj => obj.level == currentLevel);
        nextAchievementStep = steps.Find(obj => obj.level == currentLevel + 1);
    }

    /// <summary>
    /// Computes the reward before recording the claim, because CurrentReward counts from the last
    /// claimed level. With no current step it returns 0 and changes nothing.
    /// </summary>
    public float GetReward() {
        AchievementStep step = CurrentRewardStep;
        float reward = 0;
        if(step != null) {
            reward = CurrentReward;
            StatisticsManager.Instance.TakeAchievementLevelReward(achievementKey, step.level);
            CalculateSteps();
            if(OnGetReward != null) {
                OnGetReward.Invoke(achievementKey);
            }
        }
        return reward;
    }

    /// <summary>
    /// Data for one level: the level number, the gems paid when it is claimed, and the progress
    /// count needed to enter it.
    /// </summary>
    [Serializable]
    public class AchievementStep {
        public int level;
        public int rewardGemsCount;
        public int count;
    }
}
