/*
 * Shows the weekly auto-renewable subscription offer, fills its price texts from the shop's weekly
 * store item, and runs the purchase and restore flows. OnEnable and OnDisable add and remove the
 * same click and price-change handlers, so each enable is paired with a disable. Show fills the
 * labels, attaches shine effects, hides the banner and starts the slide-in tween. Hide restores
 * the banner, marks the offer as seen and, when a tween is set, plays it reversed before the base
 * hide runs. A trial tap blocks all UI input until the store answers, and a successful purchase
 * grants gems and closes the popup.
 */
using JetBrains.Annotations;
using System.Text;
using System;
using UnityEngine;

[UsedImplicitly]
public class AutoRenewableSubscriptionStartPopup : GUIPopup
{
    /// <summary>
    /// Fallback put into both price labels whenever the store item's PriceString is null or empty.
    /// </summary>
    const string DEFAULT_PRICE = "$7.99";
    const int IPHONE_X_EDITOR_SIZE = 2690;

    /// <summary>
    /// In SetPrice, the two helper keys go before and after the price in the scroll label, and the
    /// two button keys go before and after it in the trial button label.
    /// </summary>
    const string AUTO_RENEWABLE_TEXT_1 = "ui.popup.auto.renewable.helper.text22";
    const string AUTO_RENEWABLE_TEXT_2 = "ui.popup.auto.renewable.helper.text23";
    const string AUTO_RENEWABLE_BUTTON_TEXT_1 = "ui.popup.auto.renewable.subscription.button.days";
    const string AUTO_RENEWABLE_BUTTON_TEXT_2 = "ui.popup.auto.renewable.subscription.button.perweek";

    [SerializeField] Tweener verticalShowTweener;
	[SerializeField] tk2dUIItem trialButton;
    [SerializeField] tk2dTextMesh priceButtonLabel;
	[SerializeField] tk2dUIItem[] AutoRenewableSubscriptionButton;
	[SerializeField] tk2dUIItem[] PrivacyPolicyButton;
	[SerializeField] tk2dUIItem[] TermsOfUseButton;
    [SerializeField] tk2dTextMesh priceScrollLabel;
    [SerializeField] Transform[] popupLabelTransforms;
    [SerializeField, ResourceLink] AssetLink shineIdleEffectPrefab;

    [SerializeField] GameObject animationRoot;
    [SerializeField] float animationIPadScale;
    [SerializeField] float animationIPhoneXScale;
    [SerializeField] float animationDefaultScale;
    [SerializeField] tk2dUIScrollView scrollView;

    [SerializeField] tk2dUIItem restorePurchaseButton;

    float animationScale;
    /// <summary>
    /// Set on the first trial tap when the popup type is AutoRenewableSubscriptionFoolishStart, and
    /// never cleared in this class.
    /// </summary>
    bool clickedOnTrialButton;

    public static event Action OnFirstFoolishPopup;

    /// <summary>
    /// Returns null when no ShopManager instance exists, so callers check the result before using
    /// it.
    /// </summary>
    StoreItem SubscriptionWeekItem
    {
        get
        {
            if (ShopManager.InstanceIfExist != null)
            {
                return ShopManager.Instance.SubscriptionWeek;
            }

            return null;
        }
    }

    /// <summary>
    /// Chooses the animation scale by device. With a default scale of 1.0, a tall Android device
    /// gets 1.2 for the AutoRenewableSubscription type and 0.95 for any other type, and any other
    /// device gets 0.9.
    /// </summary>
    void Awake()
    {
        animationScale = animationDefaultScale;
        if (ScreenDimensions.IsAndroidDeviceTall)
        {
            if (TypePopup == PopupType.AutoRenewableSubscription)
            {
                animationScale *= 1.2f;
            }
            else
            {
                animationScale *= 0.95f;
                // Integer division, so a 2340-pixel-high screen lifts the root by 234 along the up
                // axis.
                var screenDelta = Screen.height / 10;
                animationRoot.transform.position += Vector3.up * screenDelta;
            }
        }
        else
        {
            animationScale *= 0.9f;
        }

        animationRoot.transform.localScale = Vector3.one * animationScale;

        if (scrollView != null)
        {
            scrollView.contentLength *= tk2dSystem.IsRetina ? 2f : 1f;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        trialButton.OnClick += WeekButton_OnClick;

        for (int i = 0; i < AutoRenewableSubscriptionButton.Length; i++)
        {
            AutoRenewableSubscriptionButton[i].OnClick += AutoRenewableSubscriptionButton_OnClick;
        }

        for (int i = 0; i < PrivacyPolicyButton.Length; i++)
        {
            PrivacyPolicyButton[i].OnClick += PrivacyPolicyButton_OnClick;
        }

        for (int i = 0; i < TermsOfUseButton.Length; i++)
        {
            TermsOfUseButton[i].OnClick += TermsOfUseButton_OnClick;
        }

        // The weekly item exists only while a ShopManager does, so without one the price
        // subscription is skipped; removing a handler that was never added in OnDisable does
        // nothing for C# events.
        if (SubscriptionWeekItem != null)
        {
            SubscriptionWeekItem.OnPriceChanged += ShopItem_OnPriceChanged;
        }

        restorePurchaseButton.OnClick += RestorePurchase_OnClick;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        trialButton.OnClick -= WeekButton_OnClick;

        for (int i = 0; i < AutoRenewableSubscriptionButton.Length; i++)
        {
            AutoRenewableSubscriptionButton[i].OnClick -= AutoRenewableSubscriptionButton_OnClick;
        }

        for (int i = 0; i < PrivacyPolicyButton.Length; i++)
        {
            PrivacyPolicyButton[i].OnClick -= PrivacyPolicyButton_OnClick;
        }

        for (int i = 0; i < TermsOfUseButton.Length; i++)
        {
            TermsOfUseButton[i].OnClick -= TermsOfUseButton_OnClick;
        }

        if (SubscriptionWeekItem != null)
        {
            SubscriptionWeekItem.OnPriceChanged -= ShopItem_OnPriceChanged;
        }

        restorePurchaseButton.OnClick -= RestorePurchase_OnClick;
    }

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        // The labels are filled before base.Show so they already hold the current price when the
        // popup appears; later price changes refresh them through ShopItem_OnPriceChanged.
        SetPrice();
        for (int i = 0; i < popupLabelTransforms.Length; i++)
        {
            // An effect is parented under each label only when the asset link has a non-empty
            // GUID; otherwise no label gets a shine.
            if (shineIdleEffectPrefab != null && !string.IsNullOrEmpty(shineIdleEffectPrefab.assetGUID))
            {
                var effect = (GameObject)shineIdleEffectPrefab.GetInstance();
                effect.transform.parent = popupLabelTransforms[i];
                effect.transform.localPosition = Vector3.zero;
                UpdateOrderInLayer(effect);
            }
        }

        ProposalManager.Instance.HideBanner();
        base.Show(onFinished, immediately, delay, callInvokes);

        if (verticalShowTweener != null)
        {
            verticalShowTweener.enabled = true;
        }
    }

    public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        ProposalManager.Instance.ShowBanner();
        // Set whenever the popup is hidden, whichever button closed it.
        StatisticsManager.Instance.IsFirstSubscribeShown = true;

        // With a tween, the slide-in is reset and replayed reversed, and base.Hide is delayed by
        // the tween duration so the popup stays visible until the slide-out ends.
        if (verticalShowTweener != null)
        {
            verticalShowTweener.IsReversed = true;
            verticalShowTweener.ResetTween();
            verticalShowTweener.enabled = true;
            Scheduler.Instance.CallMethodWithDelay(this, () => base.Hide(onFinished, immediately, delay, callInvokes), verticalShowTweener.duration);
        }
        else
        {
            base.Hide(onFinished, immediately, delay, callInvokes);
        }

        // Fires straight away, so when a tween is present the handlers run before the delayed
        // base.Hide.
        if (OnFirstFoolishPopup != null)
        {
            OnFirstFoolishPopup();
        }
    }

    /// <summary>
    /// Each label is built as localized prefix, price, localized suffix; for example an empty
    /// PriceString puts $7.99 between the two texts. With no weekly item the labels keep their
    /// previous text.
    /// </summary>
    void SetPrice()
    {
        if (SubscriptionWeekItem != null)
        {
            var displayedPrice = SubscriptionWeekItem.PriceString;
            var hasPrice = !string.IsNullOrEmpty(displayedPrice);

            var manager = LocalisationManager.Instance;
            var builder = new StringBuilder();
            builder.Append(manager.GetTextByKey(AUTO_RENEWABLE_TEXT_1));
            builder.Append(hasPrice ? displayedPrice : DEFAULT_PRICE);
            builder.Append(manager.GetTextByKey(AUTO_RENEWABLE_TEXT_2));
            priceScrollLabel.text = builder.ToString();

            builder = new StringBuilder();
            builder.Append(manager.GetTextByKey(AUTO_RENEWABLE_BUTTON_TEXT_1));
            builder.Append(hasPrice ? displayedPrice : DEFAULT_PRICE);
            builder.Append(manager.GetTextByKey(AUTO_RENEWABLE_BUTTON_TEXT_2));
            priceButtonLabel.text = builder.ToString();
        }
    }

    void UpdateOrderInLayer(GameObject effect)
    {
        // Inactive children are included, so renderers enabled later also draw on the popup
        // sorting layer.
        var renderers = effect.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = "GUI_Popup";
            renderers[i].sortingOrder = 8;
        }
    }

    protected override void CloseButton_OnClick()
    {
        StatisticsManager.Instance.SendAnalytics("subscription_start_skip");
        Hide();
    }

    void WeekButton_OnClick()
    {
        StatisticsManager.Instance.SendAnalytics("subscription_start_try");
        if (SubscriptionWeekItem != null)
        {
            if (TypePopup == PopupType.AutoRenewableSubscriptionFoolishStart && !clickedOnTrialButton)
            {
                clickedOnTrialButton = true;
                StatisticsManager.Instance.SendAnalytics("subscription_start_try");
            }

            // All tk2d UI input stays off until StoreItem_CallbackBuy turns it back on, so no
            // other button reacts while the store is busy.
            tk2dUIManager.Instance.InputEnabled = false;
            SubscriptionWeekItem.TryBuy(StoreItem_CallbackBuy);

            StatisticsManager.Instance.IsFirstSubscribeTrialClicked = true;
        }
    }

    void ShopItem_OnPriceChanged(ShopItem shopItem)
    {
        SetPrice();
    }

    /// <summary>
    /// Input is re-enabled for both outcomes. A failed purchase leaves the popup open for another
    /// try, while success grants 30 gems, sets the bought flag and closes it.
    /// </summary>
    void StoreItem_CallbackBuy(bool isBought)
    {
        tk2dUIManager.Instance.InputEnabled = true;

        if (isBought)
        {
            SubscriptionWeekItem.callbackBuy -= StoreItem_CallbackBuy;

            StatisticsManager.Instance.Gems += 30;
            StatisticsManager.Instance.IsFirstSubscribeBought = true;

            StatisticsManager.Instance.SendAnalytics("subscription_start_done");
            Hide();
        }
    }


	void AutoRenewableSubscriptionButton_OnClick()
	{
		// Each of the three link handlers opens its URL in the in-app web view, titled with the
		// localized form of the manager's title.
		LLApplicationWebViewController.ShowUrlInApplication(SubscriptionManager.Instance.SubscriptionLink, 
			LocalisationManager.LocalizedStringOrSource(SubscriptionManager.Instance.SubscriptionTitle));
	}

	void PrivacyPolicyButton_OnClick()
	{
		LLApplicationWebViewController.ShowUrlInApplication(SubscriptionManager.Instance.PrivacyPolicyLink, 
			LocalisationManager.LocalizedStringOrSource(SubscriptionManager.Instance.PrivacyPolicyTitle));
	}

	void TermsOfUseButton_OnClick()
	{
		LLApplicationWebViewController.ShowUrlInApplication(SubscriptionManager.Instance.TermsOfUseLink, 
			LocalisationManager.LocalizedStringOrSource(SubscriptionManager.Instance.TermsOfUseTitle));
	}

    void RestorePurchase_OnClick()
    {
        StatisticsManager.Instance.SendAnalytics("subscription_start_restore_try");

        // The popup closes when the restore succeeded and a trial is activated, or when a
        // subscription is active whatever the restore result; otherwise it stays open.
        ShopManager.Instance.RestoreStorePurchases(success =>
        {
            if ((success && ShopManager.Instance.IsTrialActivated) || SubscriptionManager.Instance.IsSubscriptionActive)
            {
                StatisticsManager.Instance.SendAnalytics("subscription_start_restore_done");
                Hide();
            }
        });
    }
}
