using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the character and booster upgrades: a copy of each UpgradesList prefab under this object,
/// initialized on wake from the levels StatisticsManager keeps. An upgrade opens, and is marked new,
/// once the level stage reaches its StartLevel.
/// </summary>
public class UpgradeManager : SingletonMonoBehaviour<UpgradeManager>
{
    /// <summary>
    /// Raised when a rise of the level stage has opened upgrades.
    /// </summary>
    public static event Action OnNewContent;

    private List<Upgrade> upgrades = new List<Upgrade>();

    public List<Upgrade> Upgrades
    {
        get
        {
            return upgrades;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (Instance == this)
        {
            List<Upgrade> prefabs = ScriptableSingleton<UpgradesList>.Instance.Upgrades;
            for (int i = 0, count = prefabs.Count; i < count; i++)
            {
                Upgrade upgrade = Instantiate(prefabs[i], transform);
                upgrade.Initialize();
                upgrades.Add(upgrade);
            }
            OpenUpgrades(StatisticsManager.Instance.LevelStage);
        }
    }

    private void OnEnable()
    {
        StatisticsManager.OnLevelStageChanged += StatisticsManager_OnLevelStageChanged;
        RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
    }

    private void OnDisable()
    {
        StatisticsManager.OnLevelStageChanged -= StatisticsManager_OnLevelStageChanged;
        RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
    }

    /// <summary>
    /// Opened upgrades stay open, also when the stage goes back.
    /// </summary>
    private void OpenUpgrades(int levelStage)
    {
        bool isNewContent = false;
        for (int i = 0, count = upgrades.Count; i < count; i++)
        {
            Upgrade upgrade = upgrades[i];
            if (!upgrade.IsOpen && upgrade.StartLevel <= levelStage)
            {
                upgrade.IsOpen = true;
                upgrade.IsNew = true;
                isNewContent = true;
            }
        }
        if (isNewContent && OnNewContent != null)
        {
            OnNewContent();
        }
    }

    private void StatisticsManager_OnLevelStageChanged(int levelStage)
    {
        OpenUpgrades(levelStage);
    }

    /// <summary>
    /// A restore writes the levels straight into the prefs: what each upgrade derives from its level
    /// (price, coins, bills) is worked out again.
    /// </summary>
    private void RestoreProgressPopup_OnProgressRestored()
    {
        for (int i = 0, count = upgrades.Count; i < count; i++)
        {
            upgrades[i].Initialize();
        }
    }
}
