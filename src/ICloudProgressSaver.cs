/*
 * Gives the game's progress store a saved-games backend by forwarding every typed read and write,
 * HasKey, Save and DeleteAll to the static LLSavedGamesGPGS. Progress counts as available once
 * that store reports it is loaded, and the saver counts as active once it is authenticated. The
 * level counters are kept as plain ints under fixed keys. Each house upgrade level is kept as its
 * own int under "house_element_" plus the upgrade id. Save writes a progress flag into the store
 * before flushing, so the flag goes out in the same write as every other pending value.
 */
using System;
using System.Collections.Generic;

public class ICloudProgressSaver : ProgressSaver
{
    #region CONSTANTS

    /// <summary>
    /// Fixed keys for the three level counters. The Get methods below read them with GetInt's
    /// default of 0, so a counter that was never stored reads as 0.
    /// </summary>
    private const string LEVEL_COUNT = "level_count";
    private const string LEVEL_PROGRESS = "level_progress";
    private const string LEVEL_PRESTIGE_COUNT = "level_prestige_count";

    #endregion CONSTANTS

    /// <summary>
    /// ProgressSetter.SaveProgress checks this property on its loader. While the store has not
    /// finished loading, that method raises its error event and writes nothing.
    /// </summary>
    public override bool IsProgressAvailable
    {
        get
        {
            return LLSavedGamesGPGS.IsLoaded;
        }
    }

    /// <summary>
    /// Depends only on authentication, so a saver can be active while its progress is not yet
    /// loaded.
    /// </summary>
    public override bool IsActive
    {
        get { return LLSavedGamesGPGS.IsAuthenticated; }
    }

    public override bool GetBool(string key, bool defaultValue = false)
    {
        return LLSavedGamesGPGS.GetBool(key, defaultValue);
    }

    public override DateTime GetDate(string key)
    {
        return LLSavedGamesGPGS.GetDateTime(key);
    }

    public override float GetFloat(string key, float defaultValue = 0)
    {
        return LLSavedGamesGPGS.GetFloat(key, defaultValue);
    }

    public override double GetDouble(string key, double defaultValue = 0)
    {
        return LLSavedGamesGPGS.GetDouble(key, defaultValue);
    }

    public override int GetInt(string key, int defaultValue = 0)
    {
        return LLSavedGamesGPGS.GetInt(key, defaultValue);
    }

    public override string GetString(string key)
    {
        return LLSavedGamesGPGS.GetString(key);
    }

    public override void SetBool(string key, bool value, bool saveImmediately)
    {
        LLSavedGamesGPGS.SetBool(key, value, saveImmediately);
    }

    public override void SetDate(string key, DateTime value, bool saveImmediately)
    {
        LLSavedGamesGPGS.SetDateTime(key, value, saveImmediately);
    }

    public override void SetFloat(string key, float value, bool saveImmediately)
    {
        LLSavedGamesGPGS.SetFloat(key, value, saveImmediately);
    }

    public override void SetInt(string key, int value, bool saveImmediately)
    {
        LLSavedGamesGPGS.SetInt(key, value, saveImmediately);
    }

    public override void SetString(string key, string value, bool saveImmediately)
    {
        LLSavedGamesGPGS.SetString(key, value, saveImmediately);
    }

    public override void SetDouble(string key, double value, bool saveImmediately)
    {
        LLSavedGamesGPGS.SetDouble(key, value, saveImmediately);
    }

    public override bool HasKey(string key)
    {
        return LLSavedGamesGPGS.HasKey(key);
    }

    /// <summary>
    /// The flag is written with saveImmediately false, so the LLSavedGamesGPGS.Save call that
    /// follows flushes it together with everything else that is pending.
    /// </summary>
    public override void Save()
    {
        // Save flag.
        SetBool(SAVE_PROGRESS_KEY, true, false);

        LLSavedGamesGPGS.Save();
    }

    public override int GetLevelCount()
    {
        return GetInt(LEVEL_COUNT);
    }

    public override void SetLevelCount(int count, bool immediatele)
    {
        SetInt(LEVEL_COUNT, count, immediatele);
    }

    public override int GetLevelPrestigeCount()
    {
        return GetInt(LEVEL_PRESTIGE_COUNT);
    }

    public override void SetLevelPrestigeCount(int count, bool immediatele)
    {
        SetInt(LEVEL_PRESTIGE_COUNT, count, immediatele);
    }

    /// <summary>
    /// Builds one entry per key, in the order of keys. The level comes from "house_element_" plus
    /// the key, so a key that was never stored gets level 0. A null keys list throws when
    /// keys.Count is read.
    /// </summary>
    public override List<UpgradeHouseElementInfo> GetUpgradeHouseData(List<string> keys)
    {
        List<UpgradeHouseElementInfo> result = new List<UpgradeHouseElementInfo>();
        for (int i = 0; i < keys.Count; i++)
        {
            UpgradeHouseElementInfo info = new UpgradeHouseElementInfo();
            info.upgradeID = keys[i];
            info.upgradeLevel = GetInt("house_element_" + keys[i]);
            result.Add(info);
        }

        return result;
    }

    /// <summary>
    /// Nothing here is flushed, because every write passes saveImmediately false. For example, an
    /// entry with upgradeID "roof" and upgradeLevel 3 is stored as "house_element_roof" = 3 and
    /// stays pending until Save runs.
    /// </summary>
    public override void SetUpgradeHouseData(List<UpgradeHouseElementInfo> upgrades)
    {
        for(int i = 0; i < upgrades.Count; i++)
        {
            SetInt("house_element_" + upgrades[i].upgradeID, upgrades[i].upgradeLevel, false);
        }
    }

    public override void SetLevelCurrentProgress(int count, bool immediatele)
    {
        SetInt(LEVEL_PROGRESS, count, immediatele);
    }

    public override int GetLevelCurrentProgress()
    {
        return GetInt(LEVEL_PROGRESS);
    }

    public override void DeleteAll()
    {
        LLSavedGamesGPGS.DeleteAll();
    }
}
