using System;
using UnityEngine;

/// <summary>
/// Rating the game: opens its store page and remembers that the player rated it.
/// </summary>
public class RateMeManager : SingletonMonoBehaviour<RateMeManager>
{
    public static event Action OnRate;

    [SerializeField]
    private string storePageUrl = "market://details?id=";

    /// <summary>
    /// True until the player has rated the game.
    /// </summary>
    public bool IsRateItunesAvailable
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.RATE_ITUNES_KEY) == 0; }
    }

    public void RateItunes()
    {
        Application.OpenURL(storePageUrl + Application.identifier);
        CustomPlayerPrefs.SetInt(GamePrefs.RATE_ITUNES_KEY, 1, true);
        if (OnRate != null)
        {
            OnRate();
        }
    }
}
