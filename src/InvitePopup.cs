using System;
using UnityEngine;

/// <summary>
/// Asks the player to invite a friend; the invite button sends it through InviteManager and tells
/// the result to OnInviteSend.
/// </summary>
public class InvitePopup : GUIPopup
{
    public static event Action<bool> OnInviteSend;

    [SerializeField]
    private tk2dUIItem inviteButton;

    protected override void OnEnable()
    {
        base.OnEnable();
        inviteButton.OnClick += InviteButton_OnClick;
    }

    protected override void OnDisable()
    {
        inviteButton.OnClick -= InviteButton_OnClick;
        base.OnDisable();
    }

    private void InviteButton_OnClick()
    {
        SingletonMonoBehaviour<InviteManager>.Instance.InviteForBooster(result =>
        {
            if (OnInviteSend != null)
            {
                OnInviteSend(result);
            }
            Hide();
        });
    }
}
