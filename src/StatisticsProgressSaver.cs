/*
 * Implements ProgressSaver over the local CustomPlayerPrefs for typed values, HasKey and Save. The
 * level, prestige, progress and house-upgrade members go through StatisticsManager.Instance
 * instead. The exception is SetLevelCount, which writes the "level_stage" pref, while
 * GetLevelCount reads StatisticsManager's LevelStage. For the prestige, progress and house-upgrade
 * setters the immediatele flag and saveImmediately play no part, and Save does not touch
 * StatisticsManager.
 */
using System;
using System.Collections.Generic;

public class StatisticsProgressSaver : ProgressSaver
{
    public override bool GetBool(string key, bool defaultValue = false)
    {
        return CustomPlayerPrefs.GetBool(key, defaultValue);
    }

    public override DateTime GetDate(string key)
    {
        return CustomPlayerPrefs.GetDate(key);
    }

    public override float GetFloat(string key, float defaultValue = 0)
    {
        return CustomPlayerPrefs.GetFloat(key, defaultValue);
    }
    public override double GetDouble(string key, double defaultValue = 0)
    {
        return CustomPlayerPrefs.GetDouble(key, defaultValue);
    }

    public override int GetInt(string key, int defaultValue = 0)
    {
        return CustomPlayerPrefs.GetInt(key, defaultValue);
    }

    public override string GetString(string key)
    {
        return CustomPlayerPrefs.GetString(key);
    }

    public override void SetBool(string key, bool value, bool saveImmediately)
    {
        CustomPlayerPrefs.SetBool(key, value, saveImmediately);
    }

    public override void SetDate(string key, DateTime value, bool saveImmediately)
    {
        CustomPlayerPrefs.SetDate(key, value, saveImmediately);
    }

    public override void SetFloat(string key, float value, bool saveImmediately)
    {
        CustomPlayerPrefs.SetFloat(key, value, saveImmediately);
    }

    public override void SetInt(string key, int value, bool saveImmediately)
    {
        CustomPlayerPrefs.SetInt(key, value, saveImmediately);
    }

    public override void SetString(string key, string value, bool saveImmediately)
    {
        CustomPlayerPrefs.SetString(key, value, saveImmediately);
    }

    public override void SetDouble(string key, double value, bool saveImmediately)
    {
        CustomPlayerPrefs.SetDouble(key, value, saveImmediately);
    }

    public override bool HasKey(string key)
    {
        return CustomPlayerPrefs.HasKey(key);
    }

    public override void Save()
    {
        CustomPlayerPrefs.Save();
    }

    /// <summary>
    /// The write goes to the pref store, but the matching read comes from StatisticsManager. A
    /// value written here therefore shows in GetLevelCount only if StatisticsManager takes its
    /// LevelStage from that pref.
    /// </summary>
    public override void SetLevelCount(int count, bool immediatele)
    {
        SetInt("level_stage", count, immediatele);
    }

    public override int GetLevelCount()
    {
        return StatisticsManager.Instance.LevelStage;
    }

    /// <summary>
    /// Returns the current in-memory prestige with an explicit int cast, not a stored pref.
    /// </summary>
    public override int GetLevelPrestigeCount()
    {
        return (int)StatisticsManager.Instance.Prestige;
    }

    /// <summary>
    /// The immediatele flag is not used. The count goes straight to StatisticsManager rather than
    /// to CustomPlayerPrefs.
    /// </summary>
    public override void SetLevelPrestigeCount(int count, bool immediatele)
    {
        StatisticsManager.Instance.Prestige = count;
    }

    /// <summary>
    /// Builds one entry per key, in the order of keys, with each level taken from
    /// StatisticsManager's house upgrade level for that key.
    /// </summary>
    public override List<UpgradeHouseElementInfo> GetUpgradeHouseData(List<string> keys)
    {
        List<UpgradeHouseElementInfo> result = new List<UpgradeHouseElementInfo>();
        for (int i = 0; i < keys.Count; i++)
        {
            UpgradeHouseElementInfo info = new UpgradeHouseElementInfo();
            info.upgradeID = keys[i];
            info.upgradeLevel = StatisticsManager.Instance.GetHouseUpgradeLevel(keys[i]);
            result.Add(info);
        }

        return result;
    }

    /// <summary>
    /// Each entry is handed to StatisticsManager one by one. No flag is passed, and nothing here
    /// triggers a flush.
    /// </summary>
    public override void SetUpgradeHouseData(List<UpgradeHouseElementInfo> upgrades)
    {
        for(int i = 0; i < upgrades.Count; i++)
        {
            StatisticsManager.Instance.SetHouseUpgradeLevel(upgrades[i].upgradeID, upgrades[i].upgradeLevel);
        }
    }

    /// <summary>
    /// The immediatele flag is not used, and the value is set directly on StatisticsManager.
    /// </summary>
    public override void SetLevelCurrentProgress(int count, bool immediatele)
    {
        StatisticsManager.Instance.LevelCurrentProgress = count;
    }

    public override int GetLevelCurrentProgress()
    {
        return StatisticsManager.Instance.LevelCurrentProgress;
    }
}
