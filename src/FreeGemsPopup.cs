using System;
using UnityEngine;

/// <summary>
/// Offers free gems; the claim button tells OnClaim and closes the popup.
/// </summary>
public class FreeGemsPopup : GUIPopup
{
    public static event Action<bool> OnClaim;

    [SerializeField]
    private tk2dUIItem claimButton;

    protected override void OnEnable()
    {
        base.OnEnable();
        claimButton.OnClick += ClaimButton_OnClick;
    }

    protected override void OnDisable()
    {
        claimButton.OnClick -= ClaimButton_OnClick;
        base.OnDisable();
    }

    private void ClaimButton_OnClick()
    {
        if (OnClaim != null)
        {
            OnClaim(true);
        }
        Hide();
    }
}
