using UnityEngine;

/// <summary>
/// Bridge for the localisation manager written on another branch, so that Content, Upgrade and
/// HouseUpgrade compile here: with no language loaded, every key reads as its own source text.
/// The full manager replaces this file when the branches are joined.
/// </summary>
public class LocalisationManager : SingletonMonoBehaviour<LocalisationManager>
{
    public static string LocalizedStringOrSource(string key)
    {
        return key;
    }
}
