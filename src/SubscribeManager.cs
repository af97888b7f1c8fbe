using System;
using UnityEngine;

/// <summary>
/// Following the game's social page (not the paid subscription): opens the page and remembers that
/// the player followed it.
/// </summary>
public class SubscribeManager : SingletonMonoBehaviour<SubscribeManager>
{
    public static event Action OnSubscribe;

    [SerializeField]
    private string pageUrl = "https://play.google.com/store/apps/details?id=";

    public bool IsUserSubscribe
    {
        get { return CustomPlayerPrefs.GetBool(GamePrefs.USER_SUBSCRIBE_KEY); }
    }

    public void Subscribe(Action<bool> callback)
    {
        Application.OpenURL(pageUrl + Application.identifier);
        CustomPlayerPrefs.SetBool(GamePrefs.USER_SUBSCRIBE_KEY, true, true);
        if (OnSubscribe != null)
        {
            OnSubscribe();
        }
        if (callback != null)
        {
            callback(true);
        }
    }
}
