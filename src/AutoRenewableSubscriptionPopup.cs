/*
 * A subscription offer popup shows week, month and year store items with their prices and starts a
 * purchase when a tier button is pressed. OnEnable wires the button clicks, fetches the three
 * items from the ShopManager singleton and subscribes to their price changes, and OnDisable undoes
 * each of these. Show fills in prices through SetPrice, attaches shine effects and hides the
 * banner. SetPrice runs again on every price change, and once a weekly price exists a coroutine
 * resizes the price cells to the text width at the end of the frame. A buy turns off tk2d input
 * until the store callback turns it back on, and a successful buy closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AutoRenewableSubscriptionPopup : GUIPopup
{
    #region Consts

    private const int IPHONE_X_EDITOR_SIZE = 2690;
    private const string START_KEY = "ui.popup.auto.renewable.subscription.trial.start";
    private const string TRY_KEY = "ui.popup.auto.renewable.subscription.trial.try";
    /// <summary>
    /// Divisor applied to the weekly label's estimated mesh width when sizing the price cells; for
    /// example, a string 180 units wide gives a cell value of 100.
    /// </summary>
    private const float priceTextMultiplier = 1.8f;

    #endregion

    #region Public Events

    /// <summary>
    /// Raised from Hide only when isFirstPopup was true, that is, on the first showing recorded by
    /// StatisticsManager.
    /// </summary>
    public static event Action OnFirstFoolishPopup;

    #endregion

    #region Variables

    [SerializeField]
    private Tweener verticalShowTweener;

    [SerializeField]
    private tk2dUIItem trialButton;

    [SerializeField]
    private tk2dTextMesh trialLabel;

    [SerializeField]
    private tk2dUIItem weekButton;

    [SerializeField]
    private tk2dUIItem monthButton;

    [SerializeField]
    private tk2dUIItem yearButton;

    [SerializeField]
    private GameObject weekPriceRoot;

    [SerializeField]
    private tk2dTextMesh weekPriceLabel;

    [SerializeField]
    private GameObject weekLoadingRoot;

    [SerializeField]
    private GameObject monthPriceRoot;

    [SerializeField]
    private tk2dTextMesh monthPriceLabel;

    [SerializeField]
    private GameObject monthLoadingRoot;

    [SerializeField]
    private GameObject yearPriceRoot;

    [SerializeField]
    private tk2dTextMesh yearPriceLabel;

    [SerializeField]
    private GameObject yearLoadingRoot;

    [SerializeField]
    private GameObject tryForFreePriceRoot;

    [SerializeField]
    private tk2dTextMesh tryForFreePriceLabel;

    [SerializeField]
    private GameObject tryForFreeLoadingRoot;

    [SerializeField]
    private tk2dTextMesh trialButtonWeeklyPriceLabel;

    [SerializeField]
    private tk2dUIItem[] AutoRenewableSubscriptionButton;

    [SerializeField]
    private tk2dUIItem[] PrivacyPolicyButton;

    [SerializeField]
    private tk2dUIItem[] TermsOfUseButton;

    [SerializeField]
    private Transform[] popupLabelTransforms;

    [SerializeField, ResourceLink]
    private AssetLink shineIdleEffectPrefab;

    [SerializeField]
    private GUILayouter rootLayouter;

    [SerializeField]
    private GUILayouter[] priceLayouters;

    [SerializeField]
    private GUILayoutCell[] textCells;

    [SerializeField]
    private tk2dTextMesh[] textLabels;

    [SerializeField]
    private GameObject[] textLoadingRoot;

    [SerializeField]
    private GameObject animationRoot;

    [SerializeField]
    private float animationIPadScale;

    [SerializeField]
    private float animationIPhoneXScale;

    [SerializeField]
    private float animationDefaultScale;

    [SerializeField]
    private tk2dUIScrollView scrollView;

    /// <summary>
    /// Scale applied to animationRoot in Awake, derived from animationDefaultScale by device shape.
    /// </summary>
    private float animationScale;

    private StoreItem subscriptionWeekItem;
    private StoreItem subscriptionMonthItem;
    private StoreItem subscriptionYearItem;
    /// <summary>
    /// True when StatisticsManager had not yet recorded the first subscription popup as shown; set
    /// in SetPrice and read by Hide and the buy callback.
    /// </summary>
    private bool isFirstPopup;
    /// <summary>
    /// Keeps the "subscription_start_try" analytics event to at most one send per popup instance.
    /// </summary>
    private bool clickedOnTrialButton;

    #endregion

    #region Methods

    protected override void OnEnable()
    {
        base.OnEnable();

        // trialButton must be assigned, because it is used here and in OnDisable without a null
        // check. It buys the weekly item, so it shares WeekButton_OnClick.
        trialButton.OnClick += WeekButton_OnClick;

        if (weekButton != null)
            weekButton.OnClick += WeekButton_OnClick;

        if (monthButton != null)
            monthButton.OnClick += MonthButton_OnClick;

        if (yearButton != null)
            yearButton.OnClick += YearButton_OnClick;

        // Every element of the three link-button arrays must be non-null.
        for (int i = 0; i < AutoRenewableSubscriptionButton.Length; i++)
            AutoRenewableSubscriptionButton[i].OnClick += AutoRenewableSubscriptionButton_OnClick;

        for (int i = 0; i < PrivacyPolicyButton.Length; i++)
            PrivacyPolicyButton[i].OnClick += PrivacyPolicyButton_OnClick;

        for (int i = 0; i < TermsOfUseButton.Length; i++)
            TermsOfUseButton[i].OnClick += TermsOfUseButton_OnClick;

        // The items are read again on every enable, and OnDisable detaches from these same stored
        // references.
        ShopManager shopManager = SingletonMonoBehaviour<ShopManager>.Instance;
        subscriptionWeekItem = shopManager.SubscriptionWeek;
        subscriptionMonthItem = shopManager.SubscriptionMonth;
        subscriptionYearItem = shopManager.SubscriptionYear;

        if (subscriptionWeekItem != null)
            subscriptionWeekItem.OnPriceChanged += ShopItem_OnPriceChanged;

        if (subscriptionMonthItem != null)
            subscriptionMonthItem.OnPriceChanged += ShopItem_OnPriceChanged;

        if (subscriptionYearItem != null)
            subscriptionYearItem.OnPriceChanged += ShopItem_OnPriceChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Each removal mirrors an addition in OnEnable; a handler left attached would let
        // price-change events reach SetPrice on a disabled popup.
        trialButton.OnClick -= WeekButton_OnClick;

        if (weekButton != null)
            weekButton.OnClick -= WeekButton_OnClick;

        if (monthButton != null)
            monthButton.OnClick -= MonthButton_OnClick;

        if (yearButton != null)
            yearButton.OnClick -= YearButton_OnClick;

        for (int i = 0; i < AutoRenewableSubscriptionButton.Length; i++)
            AutoRenewableSubscriptionButton[i].OnClick -= AutoRenewableSubscriptionButton_OnClick;

        for (int i = 0; i < PrivacyPolicyButton.Length; i++)
            PrivacyPolicyButton[i].OnClick -= PrivacyPolicyButton_OnClick;

        for (int i = 0; i < TermsOfUseButton.Length; i++)
            TermsOfUseButton[i].OnClick -= TermsOfUseButton_OnClick;

        if (subscriptionWeekItem != null)
            subscriptionWeekItem.OnPriceChanged -= ShopItem_OnPriceChanged;

        if (subscriptionMonthItem != null)
            subscriptionMonthItem.OnPriceChanged -= ShopItem_OnPriceChanged;

        if (subscriptionYearItem != null)
            subscriptionYearItem.OnPriceChanged -= ShopItem_OnPriceChanged;
    }

    void Awake()
    {
        // On a tall Android device, the AutoRenewableSubscription type gets 1.2x, other types get
        // 0.95x and are shifted up by a tenth of the screen height, and all other devices get
        // 0.9x. For example, a default of 1.0 on a tall Android device with another popup type
        // gives 0.95.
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
                // Screen.height / 10 is integer division before the float conversion, so heights
                // of 2340 and 2345 both give 234.
                float heightScreen = (Screen.height / 10);
                animationRoot.transform.position += Vector3.up * heightScreen;
            }
        }
        else
        {
            animationScale *= 0.9f;
        }

        animationRoot.transform.localScale = Vector3.one * animationScale;

        // On retina the scroll content length is doubled; otherwise it is unchanged.
        if (scrollView != null)
            scrollView.contentLength *= tk2dSystem.IsRetina ? 2f : 1f;
    }

    public override void Show(Action<GUIControl> onFinished = null, bool immediately = false, float delay = 0, bool callInvokes = true)
    {
        // Prices are set before base.Show, so the popup appears with either current prices or
        // loading indicators.
        SetPrice();

        // A new shine instance is created for each label transform every time Show runs, and only
        // when the asset link has a non-empty GUID.
        for (int i = 0; i < popupLabelTransforms.Length; i++)
        {
            if (shineIdleEffectPrefab != null && !string.IsNullOrEmpty(shineIdleEffectPrefab.assetGUID))
            {
                GameObject shineEffect = shineIdleEffectPrefab.GetInstance() as GameObject;
                shineEffect.transform.parent = popupLabelTransforms[i];
                shineEffect.transform.localPosition = Vector3.zero;
                // Moves the effect's renderers onto the popup sorting layer so that it draws with
                // the popup.
                UpdateOrderInLayer(shineEffect);
            }
        }

        // The banner stays hidden while the popup is up; Hide shows it again.
        SingletonMonoBehaviour<ProposalManager>.Instance.HideBanner();

        base.Show(onFinished, immediately, delay, callInvokes);

        // Enabling the tweener starts the vertical slide-in; CloseButton_OnClick reverses this
        // same tweener.
        if (verticalShowTweener != null)
            verticalShowTweener.enabled = true;
    }

    public override void Hide(Action<GUIControl> onFinished = null, bool immediately = false, float delay = 0, bool callInvokes = true)
    {
        SingletonMonoBehaviour<ProposalManager>.Instance.ShowBanner();
        base.Hide(onFinished, immediately, delay, callInvokes);

        // Storing the shown flag makes the next SetPrice compute isFirstPopup as false, so the
        // label switches to TRY_KEY.
        if(isFirstPopup)
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstSubscribeShown = true;

            if (OnFirstFoolishPopup != null)
                OnFirstFoolishPopup();
        }  
    }

    /// <summary>
    /// For each non-null item, a non-empty PriceString shows the price root and hides the loading
    /// root, and an empty one does the reverse. The weekly item also chooses between the trial and
    /// week buttons, so it must be a StoreItemOfferSubscription, since IsTrial is read through an
    /// as cast.
    /// </summary>
    private void SetPrice()
    {
        if (subscriptionWeekItem != null)
        {
            string price = subscriptionWeekItem.PriceString;
            bool hasPrice = !string.IsNullOrEmpty(price);

            if (trialButton != null)
            {
                isFirstPopup = !SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstSubscribeShown;
                trialButton.gameObject.SetActive((subscriptionWeekItem as StoreItemOfferSubscription).IsTrial);
                // START_KEY is used on the first showing and TRY_KEY afterwards.
                trialLabel.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(!isFirstPopup ? TRY_KEY : START_KEY);

                if(TypePopup == PopupType.AutoRenewableSubscriptionFoolishStart)
                {
                    // For the foolish-start type, a non-empty remote setting replaces the
                    // localized label, and an empty one leaves it as it is.
                    var customLableText = LLFirebaseManager.GetRemoteSettingsString("SubscriptionStartText", string.Empty);

                    if (!string.IsNullOrEmpty(customLableText))
                        trialLabel.text = customLableText;
                }
            }

            if (weekButton != null)
            {
                weekButton.gameObject.SetActive(!(subscriptionWeekItem as StoreItemOfferSubscription).IsTrial);
                // When weekButton exists, this overrides the choice made at 288. Because it reads
                // activeInHierarchy, an inactive parent also makes the trial button visible.
                trialButton.gameObject.SetActive(!weekButton.gameObject.activeInHierarchy);
            }

            // Trial offers use the try-for-free price block, and all other offers use the week
            // price block.
            if (!(subscriptionWeekItem as StoreItemOfferSubscription).IsTrial)
            {
                if (weekPriceRoot != null)
                    weekPriceRoot.SetActive(hasPrice);

                if (weekLoadingRoot != null)
                    weekLoadingRoot.SetActive(!hasPrice);
            }
            else
            {
                if (tryForFreePriceRoot != null)
                    tryForFreePriceRoot.SetActive(hasPrice);

                if (tryForFreeLoadingRoot != null)
                    tryForFreeLoadingRoot.SetActive(!hasPrice);
            }

            if (hasPrice)
            {
                if (weekPriceLabel != null)
                    weekPriceLabel.text = price;

                if (tryForFreePriceLabel != null)
                    tryForFreePriceLabel.text = price;
            }

            // textLabels and textLoadingRoot toggle in opposite directions, like the price roots.
            for (int i = 0; i < textLabels.Length; i++)
                textLabels[i].gameObject.SetActive(hasPrice);

            for (int i = 0; i < textLoadingRoot.Length; i++)
                textLoadingRoot[i].SetActive(!hasPrice);

            if (hasPrice)
            {
                trialButtonWeeklyPriceLabel.text = price;
                for (int i = 0; i < textLabels.Length; i++)
                    textLabels[i].text = price;

                // Runs on every SetPrice call that has a weekly price, so a price change while one
                // coroutine is pending starts a second one.
                StartCoroutine(CheckPriceEndOfFrame());
            }
        }

        // Month and year only toggle their own roots and label and play no part in the cell
        // layout.
        if (subscriptionMonthItem != null)
        {
            string price = subscriptionMonthItem.PriceString;
            bool hasPrice = !string.IsNullOrEmpty(price);

            if (monthPriceRoot != null)
                monthPriceRoot.SetActive(hasPrice);

            if (monthLoadingRoot != null)
                monthLoadingRoot.SetActive(!hasPrice);

            if (hasPrice && monthPriceLabel != null)
                monthPriceLabel.text = price;
        }

        if (subscriptionYearItem != null)
        {
            string price = subscriptionYearItem.PriceString;
            bool hasPrice = !string.IsNullOrEmpty(price);

            if (yearPriceRoot != null)
                yearPriceRoot.SetActive(hasPrice);

            if (yearLoadingRoot != null)
                yearLoadingRoot.SetActive(!hasPrice);

            if (hasPrice && yearPriceLabel != null)
                yearPriceLabel.text = price;
        }
    }

    /// <summary>
    /// Sets every renderer under the effect, including inactive ones, to the GUI_Popup layer at
    /// sorting order 8.
    /// </summary>
    private void UpdateOrderInLayer(GameObject effect)
    {
        Renderer[] renderers = effect.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = "GUI_Popup";
            renderers[i].sortingOrder = 8;
        }
    }

    /// <summary>
    /// Sets each text cell to the weekly label's estimated width divided by 1.8, then gives the
    /// matching price layouter a rect at the cell's received position with the new size and
    /// received height. The root layout runs last so that it sees the updated cells. textCells and
    /// priceLayouters are paired by index, and weekPriceLabel must be assigned.
    /// </summary>
    private IEnumerator CheckPriceEndOfFrame()
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < textCells.Length; i++)
        {
            textCells[i].FixedSizeValue = (weekPriceLabel.GetEstimatedMeshBoundsForString(weekPriceLabel.text).size.x / priceTextMultiplier);
            Rect newCellRect = new Rect(textCells[i].ReceivedRect.position, new Vector2(textCells[i].SizeValue, textCells[i].ReceivedRect.height));
            priceLayouters[i].OccupiedPixels = newCellRect;
            priceLayouters[i].UpdateLayout();
        }

        rootLayouter.UpdateLayout();
    }

    /// <summary>
    /// With a tweener, the show tween plays backwards and Hide is called after its duration;
    /// without one, the popup hides at once.
    /// </summary>
    protected override void CloseButton_OnClick()
    {
        if (verticalShowTweener != null)
        {
            verticalShowTweener.IsReversed = true;
            verticalShowTweener.ResetTween();
            verticalShowTweener.enabled = true;

            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => Hide(), verticalShowTweener.duration);
        }
        else
        {
            Hide();
        }
    }

    private void WeekButton_OnClick()
    {
        if (subscriptionWeekItem != null)
        {
            if(TypePopup == PopupType.AutoRenewableSubscriptionFoolishStart && !clickedOnTrialButton)
            {
                clickedOnTrialButton = true;
                SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("subscription_start_try", null);
            }

            // Input stays off from here until StoreItem_CallbackBuy runs, whatever the result of
            // the purchase.
            tk2dUIManager.Instance.InputEnabled = false;
            subscriptionWeekItem.TryBuy(StoreItem_CallbackBuy);
            SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstSubscribeTrialClicked = false;
        }
    }

    private void MonthButton_OnClick()
    {
        if (subscriptionMonthItem != null)
        {
            tk2dUIManager.Instance.InputEnabled = false;
            subscriptionMonthItem.TryBuy(StoreItem_CallbackBuy);
        }
    }

    private void YearButton_OnClick()
    {
        if (subscriptionYearItem != null)
        {
            tk2dUIManager.Instance.InputEnabled = false;
            subscriptionYearItem.TryBuy(StoreItem_CallbackBuy);
        }
    }

    private void ShopItem_OnPriceChanged(ShopItem shopItem)
    {
        SetPrice();
    }

    /// <summary>
    /// Turns input back on for both success and failure. Only on success does it detach from all
    /// three items' callbackBuy, grant 30 gems on the first showing and close, so each of the three
    /// items must exist at that point.
    /// </summary>
    private void StoreItem_CallbackBuy(bool isBought)
    {
        tk2dUIManager.Instance.InputEnabled = true;

        if (isBought)
        {
            subscriptionWeekItem.callbackBuy -= StoreItem_CallbackBuy;
            subscriptionMonthItem.callbackBuy -= StoreItem_CallbackBuy;
            subscriptionYearItem.callbackBuy -= StoreItem_CallbackBuy;

            if(isFirstPopup)
            {
                SingletonMonoBehaviour<StatisticsManager>.Instance.Gems += 30;
                SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstSubscribeBought = true;
            }

            CloseButton_OnClick();
        }
    }

    /// <summary>
    /// Opens the link in an in-app web view, titled with the localized title or, failing that, the
    /// raw source string.
    /// </summary>
    private void AutoRenewableSubscriptionButton_OnClick()
    {
        LLApplicationWebViewController.ShowUrlInApplication(SingletonMonoBehaviour<SubscriptionManager>.Instance.SubscriptionLink,
                LocalisationManager.LocalizedStringOrSource(SingletonMonoBehaviour<SubscriptionManager>.Instance.SubscriptionTitle)
            );
    }

    private void PrivacyPolicyButton_OnClick()
    {
        LLApplicationWebViewController.ShowUrlInApplication(SingletonMonoBehaviour<SubscriptionManager>.Instance.PrivacyPolicyLink,
                LocalisationManager.LocalizedStringOrSource(SingletonMonoBehaviour<SubscriptionManager>.Instance.PrivacyPolicyTitle)
            );
    }

    private void TermsOfUseButton_OnClick()
    {
        LLApplicationWebViewController.ShowUrlInApplication(SingletonMonoBehaviour<SubscriptionManager>.Instance.TermsOfUseLink, 
               LocalisationManager.LocalizedStringOrSource(SingletonMonoBehaviour<SubscriptionManager>.Instance.TermsOfUseTitle)
            );
    }

    #endregion
}
