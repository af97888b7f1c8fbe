// Stand-in for the Unity engine's PlayerPrefs: ints, floats and strings kept in one JSON file in a
// folder that a setting names (the environment variable GAME_SAVE_DIR, the start's --save option, or
// a folder "save" beside the program). Save writes the file; the start saves on quit too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";

        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string folder;
        static Store store;

        /// <summary>Stand-in setting: the folder the prefs file lives in. Setting it reloads the prefs from there.</summary>
        public static string Folder
        {
            get
            {
                return folder ??= Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is string env && env.Length > 0
                    ? env
                    : Path.Combine(AppContext.BaseDirectory, "save");
            }
            set
            {
                folder = value;
                store = null;
            }
        }

        static Store Data
        {
            get
            {
                if (store != null)
                    return store;
                var path = Path.Combine(Folder, FileName);
                store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                return store;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, FileName), JsonSerializer.Serialize(Data));
        }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value ?? "";
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
    }
}
