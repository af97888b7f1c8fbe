/*
 * Initialize stores the booster and the social action and sets the message to match. The get
 * button runs that action through SubscribeManager or InviteManager, and on success starts the
 * booster through a scene BoosterChecker of the same type. Without internet, the popup closes and
 * shows a no-internet message instead.
 */
using System;
using UnityEngine;

/// <summary>
/// Offers a booster for following the game's page (Sharing) or inviting a friend (Invite): once
/// that is done, the booster starts. Each offer stays until done, then its BoosterChecker drops it.
/// </summary>
public class SocialBoosterPopup : GUIPopup
{
    [SerializeField]
    private tk2dTextMesh messageLabel;

    [SerializeField]
    private tk2dUIItem getButton;

    private ActionBoosterType boosterType;
    private BoosterCurrencyType currencyType;

    protected override void OnEnable()
    {
        base.OnEnable();
        getButton.OnClick += GetButton_OnClick;
    }

    protected override void OnDisable()
    {
        getButton.OnClick -= GetButton_OnClick;
        base.OnDisable();
    }

    /// <summary>
    /// Call this before the button can be clicked, or the fields keep their defaults. Any currency
    /// other than Sharing gets the invite message and the invite path.
    /// </summary>
    public void Initialize(ActionBoosterType boosterType, BoosterCurrencyType currencyType)
    {
        this.boosterType = boosterType;
        this.currencyType = currencyType;
        messageLabel.text = LocalisationManager.LocalizedStringOrSource(currencyType == BoosterCurrencyType.Sharing
            ? LocalizationKeys.UI_POPUP_GET_INST_BOOSTER_MESSAGE : LocalizationKeys.UI_POPUP_GET_INVITE_BOOSTER_MESSAGE);
    }

    private void GetButton_OnClick()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Hide();
            GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
            return;
        }
        // The popup hides whether the action succeeded or failed; only success starts the booster.
        Action<bool> onDone = result =>
        {
            if (result)
            {
                StartBooster();
            }
            Hide();
        };
        if (currencyType == BoosterCurrencyType.Sharing)
        {
            SingletonMonoBehaviour<SubscribeManager>.Instance.Subscribe(onDone);
        }
        else
        {
            SingletonMonoBehaviour<InviteManager>.Instance.InviteForBooster(onDone);
        }
    }

    private void StartBooster()
    {
        // This takes a matching BoosterChecker from those in the scene; if none matches, nothing
        // starts and nothing is reported.
        BoosterChecker checker = Array.Find(FindObjectsOfType<BoosterChecker>(), c => c.BoosterType == boosterType);
        if (checker != null)
        {
            checker.StartBooster();
        }
    }
}
