using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Gives the text of a key in the device's language: the language asset listing
/// Application.systemLanguage, else the first one. Its text asset is a JSON object of key to text.
/// A key with no text gives the key itself.
/// </summary>
public class LocalisationManager : SingletonMonoBehaviour<LocalisationManager>
{
    [SerializeField] private List<LanguageAsset> languageAssets = new List<LanguageAsset>();

    private Dictionary<string, string> texts = new Dictionary<string, string>();

    protected override void Awake()
    {
        base.Awake();
        if (languageAssets.Count > 0)
        {
            var language = languageAssets.Find(asset => asset.languages != null && asset.languages.Contains(Application.systemLanguage));
            if (language.textAsset == null)
            {
                language = languageAssets[0];
            }
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(language.textAsset.text);
        }
    }

    public string GetTextByKey(string key)
    {
        string text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text;
        }
        CustomDebug.LogWarning("no text for key " + key);
        return key;
    }

    /// <summary>
    /// The text of the key, or the key itself where there is none (so plain text passes through).
    /// </summary>
    public static string LocalizedStringOrSource(string source)
    {
        string text;
        if (source != null && Instance.texts.TryGetValue(source, out text))
        {
            return text;
        }
        return source;
    }
}
