// Stand-in for the plug-in layer's cloud saved game: a key/value store kept as a JSON file in the folder
// the setting GAME_CLOUD_DIR names (default the prefs folder). LoadGameProgress reads it; Set* change the
// loaded copy and Save (or saveImmediately) writes it back. The signed-in player is LLSocialGPGS's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class LLSavedGamesGPGS
{
    const string FileName = "cloud_save.json";

    static Dictionary<string, string> values = new Dictionary<string, string>();
    static string loadedPath;

    public static event Action<bool> OnProgressLoad;

    static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("GAME_CLOUD_DIR") ?? PlayerPrefs.Folder, FileName);

    /// <summary>Whether the saved game of this folder has been loaded.</summary>
    public static bool IsLoaded => loadedPath == FilePath;

    public static bool IsAuthenticated => LLSocialGPGS.Instance.localUser.authenticated;

    public static void LoadGameProgress()
    {
        bool success = true;
        try
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
            loadedPath = FilePath;
        }
        catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
        {
            Debug.LogError("cloud save not loaded: " + e.Message);
            success = false;
        }
        OnProgressLoad?.Invoke(success);
    }

    public static void Save()
    {
        if (!IsLoaded)
        {
            Debug.LogWarning("cloud save not loaded: not saved");
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
    }

    public static bool HasKey(string key) => values.ContainsKey(key);

    public static void DeleteAll()
    {
        values.Clear();
        Save();
    }

    static void Set(string key, string value, bool saveImmediately)
    {
        values[key] = value;
        if (saveImmediately)
            Save();
    }

    static bool TryGet(string key, out string value) => values.TryGetValue(key, out value);

    public static string GetString(string key) => TryGet(key, out string value) ? value : string.Empty;

    public static void SetString(string key, string value, bool saveImmediately) => Set(key, value, saveImmediately);

    public static bool GetBool(string key, bool defaultValue) => TryGet(key, out string value) ? value == "1" : defaultValue;

    public static void SetBool(string key, bool value, bool saveImmediately) => Set(key, value ? "1" : "0", saveImmediately);

    public static int GetInt(string key, int defaultValue) =>
        TryGet(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

    public static void SetInt(string key, int value, bool saveImmediately) =>
        Set(key, value.ToString(CultureInfo.InvariantCulture), saveImmediately);

    public static float GetFloat(string key, float defaultValue) =>
        TryGet(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

    public static void SetFloat(string key, float value, bool saveImmediately) =>
        Set(key, value.ToString("R", CultureInfo.InvariantCulture), saveImmediately);

    public static double GetDouble(string key, double defaultValue) =>
        TryGet(key, out string value) ? double.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

    public static void SetDouble(string key, double value, bool saveImmediately) =>
        Set(key, value.ToString("R", CultureInfo.InvariantCulture), saveImmediately);

    /// <summary>A missing date reads as DateTime's default.</summary>
    public static DateTime GetDateTime(string key) =>
        TryGet(key, out string value) ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) : default;

    public static void SetDateTime(string key, DateTime value, bool saveImmediately) =>
        Set(key, value.ToString("o", CultureInfo.InvariantCulture), saveImmediately);
}
