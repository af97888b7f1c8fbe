using System;
using UnityEngine;

/// <summary>
/// Inviting friends: sends the game's store address through the device's messages and counts the
/// invite; the invite offers close once the player has sent TotalInvitesCount of them.
/// </summary>
public class InviteManager : SingletonMonoBehaviour<InviteManager>
{
    public static event Action OnInvite;

    [SerializeField]
    private int totalInvitesCount = 1;

    [SerializeField]
    private string inviteUrl = "sms:?body=https://play.google.com/store/apps/details?id=";

    public int TotalInvitesCount
    {
        get { return totalInvitesCount; }
    }

    public void InviteForBooster(Action<bool> callback)
    {
        Application.OpenURL(inviteUrl + Application.identifier);
        SingletonMonoBehaviour<StatisticsManager>.Instance.InvitesCount += 1;
        if (OnInvite != null)
        {
            OnInvite();
        }
        if (callback != null)
        {
            callback(true);
        }
    }
}
