using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mansion's gate and the prestige reset. A reset opens at ResetLevel, the lowest resetLevel of
/// the reset table, and pays the prestige of the highest entry the level stage has reached. The
/// mansion stays open after a reset, since prestige has then been paid.
/// </summary>
public class HouseManager : SingletonMonoBehaviour<HouseManager>
{
    public static event Action OnProgressReset;

    [SerializeField]
    private List<HouseResetInfo> houseResetInfos = new List<HouseResetInfo>();

    /// <summary>
    /// The level stage from which a reset is available.
    /// </summary>
    public int ResetLevel
    {
        get
        {
            int resetLevel = int.MaxValue;
            for (int i = 0, count = houseResetInfos.Count; i < count; i++)
            {
                resetLevel = Mathf.Min(resetLevel, houseResetInfos[i].resetLevel);
            }
            return resetLevel;
        }
    }

    public bool IsProgressResetAvailable
    {
        get
        {
            return StatisticsManager.Instance.LevelStage >= ResetLevel;
        }
    }

    public bool IsHouseButtonActive
    {
        get
        {
            return IsProgressResetAvailable || StatisticsManager.Instance.TotalPrestige > 0f;
        }
    }

    /// <summary>
    /// The house tutorial is due once a reset is available, until the tutorial is passed.
    /// </summary>
    public bool IsHouseTutorialNotActive
    {
        get
        {
            return !IsProgressResetAvailable || StatisticsManager.Instance.GetTutorialStepPass(TutorialKeys.HOUSE);
        }
    }

    /// <summary>
    /// What a reset at the current level stage pays; 0 below ResetLevel.
    /// </summary>
    public float ProgressResetPrestige
    {
        get
        {
            int levelStage = StatisticsManager.Instance.LevelStage;
            int reachedLevel = int.MinValue;
            float prestige = 0f;
            for (int i = 0, count = houseResetInfos.Count; i < count; i++)
            {
                HouseResetInfo info = houseResetInfos[i];
                if (info.resetLevel <= levelStage && info.resetLevel > reachedLevel)
                {
                    reachedLevel = info.resetLevel;
                    prestige = info.increasedPrestigeValue;
                }
            }
            return prestige;
        }
    }

    /// <summary>
    /// The prestige reset the prestige popup confirms: pays ProgressResetPrestige, takes the coins,
    /// the coin upgrades (their before-reset levels stay) and the level stage back to the start,
    /// then raises OnProgressReset. Does nothing while a reset is not available.
    /// </summary>
    public void ResetProgress()
    {
        if (!IsProgressResetAvailable)
        {
            return;
        }
        StatisticsManager statisticsManager = StatisticsManager.Instance;
        statisticsManager.Prestige += ProgressResetPrestige;
        statisticsManager.Coins = 0;
        List<Upgrade> upgrades = UpgradeManager.Instance.Upgrades;
        for (int i = 0, count = upgrades.Count; i < count; i++)
        {
            if (upgrades[i].CurrentCurrencyType == CurrencyType.Coins)
            {
                upgrades[i].UpgradeLevel = 0;
            }
        }
        statisticsManager.IsBossUnlocked = false;
        statisticsManager.LevelCurrentProgress = 0;
        statisticsManager.LevelStage = 1;
        if (OnProgressReset != null)
        {
            OnProgressReset();
        }
    }
}
