/*
 * Every setter writes to PlayerPrefs and flushes to disk only when saveImmediately is true.
 * Doubles and dates are stored as invariant-culture strings, and their getters parse them back. A
 * key that is missing or holds unparsable text yields the given default.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed values over PlayerPrefs. Bools are stored as 0/1, doubles and dates as text that reads back
/// to the same value. With saveImmediately the prefs are written at once.
/// </summary>
public static class CustomPlayerPrefs
{
    /// <summary>
    /// Returned by GetDate(key) when no readable date is stored under the key.
    /// </summary>
    public static readonly DateTime DEFAULT_DATE = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value, bool saveImmediately = false)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        SaveIf(saveImmediately);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value, bool saveImmediately = false)
    {
        PlayerPrefs.SetInt(key, value);
        SaveIf(saveImmediately);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value, bool saveImmediately = false)
    {
        PlayerPrefs.SetFloat(key, value);
        SaveIf(saveImmediately);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value, bool saveImmediately = false)
    {
        PlayerPrefs.SetString(key, value);
        SaveIf(saveImmediately);
    }

    public static double GetDouble(string key, double defaultValue = 0)
    {
        double value;
        // Parsing with the invariant culture keeps a comma-decimal device locale from misreading
        // the stored text. A missing key gives null here, so TryParse fails and the default is
        // returned.
        return double.TryParse(PlayerPrefs.GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static void SetDouble(string key, double value, bool saveImmediately = false)
    {
        // The "R" format writes enough digits that GetDouble parses back exactly the same double.
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        SaveIf(saveImmediately);
    }

    public static DateTime GetDate(string key)
    {
        return GetDate(key, DEFAULT_DATE);
    }

    public static DateTime GetDate(string key, DateTime defaultValue)
    {
        long binary;
        // FromBinary reverses ToBinary, which keeps the DateTimeKind; a missing or non-numeric
        // string returns defaultValue.
        return long.TryParse(PlayerPrefs.GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary) ? DateTime.FromBinary(binary) : defaultValue;
    }

    public static void SetDate(string key, DateTime value, bool saveImmediately = false)
    {
        // The date's 64-bit binary form is saved as text, because PlayerPrefs has no long type.
        PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
        SaveIf(saveImmediately);
    }

    private static void SaveIf(bool saveImmediately)
    {
        // Without saveImmediately, writing to disk is left to PlayerPrefs' own saving.
        if (saveImmediately)
        {
            PlayerPrefs.Save();
        }
    }
}
