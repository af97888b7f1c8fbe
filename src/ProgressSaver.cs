using System;
using System.Collections.Generic;

/// <summary>
/// A place progress is kept in (the device's prefs or the cloud save). ProgressSetter reads a whole
/// snapshot from one saver and writes it to another through these members.
/// </summary>
public abstract class ProgressSaver
{
    /// <summary>
    /// Flag a saver's Save sets, so a saved progress can be told from an empty store.
    /// </summary>
    public const string SAVE_PROGRESS_KEY = "save_progress";

    /// <summary>
    /// Whether the progress can be read now; a store that loads later overrides this.
    /// </summary>
    public virtual bool IsProgressAvailable
    {
        get { return true; }
    }

    /// <summary>
    /// Whether the store can be used at all (e.g. signed in); the device's prefs always can.
    /// </summary>
    public virtual bool IsActive
    {
        get { return true; }
    }

    public abstract bool GetBool(string key, bool defaultValue = false);

    public abstract DateTime GetDate(string key);

    public abstract float GetFloat(string key, float defaultValue = 0);

    public abstract double GetDouble(string key, double defaultValue = 0);

    public abstract int GetInt(string key, int defaultValue = 0);

    public abstract string GetString(string key);

    public abstract void SetBool(string key, bool value, bool saveImmediately);

    public abstract void SetDate(string key, DateTime value, bool saveImmediately);

    public abstract void SetFloat(string key, float value, bool saveImmediately);

    public abstract void SetInt(string key, int value, bool saveImmediately);

    public abstract void SetString(string key, string value, bool saveImmediately);

    public abstract void SetDouble(string key, double value, bool saveImmediately);

    public abstract bool HasKey(string key);

    public abstract void Save();

    public abstract int GetLevelCount();

    public abstract void SetLevelCount(int count, bool immediatele);

    public abstract int GetLevelPrestigeCount();

    public abstract void SetLevelPrestigeCount(int count, bool immediatele);

    public abstract List<UpgradeHouseElementInfo> GetUpgradeHouseData(List<string> keys);

    public abstract void SetUpgradeHouseData(List<UpgradeHouseElementInfo> upgrades);

    public abstract void SetLevelCurrentProgress(int count, bool immediatele);

    public abstract int GetLevelCurrentProgress();

    /// <summary>
    /// Forgets the saved progress. The base knows no key but its save flag, so it clears that flag;
    /// a store that can wipe itself whole overrides this.
    /// </summary>
    public virtual void DeleteAll()
    {
        SetBool(SAVE_PROGRESS_KEY, false, true);
    }
}
