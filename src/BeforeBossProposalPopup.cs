/*
 * Runs the chest offer shown before a boss. The chest appears and idles, and the player opens it
 * for free, by watching a video or by paying gems, depending on subscription state and forced-ad
 * rules. Every opening path goes through ChestHide, which plays the open animation and effects and
 * two seconds later runs its callback, which shows the BeforeBossDoubleProposal popup, before
 * hiding this one. An optional countdown made of progress bars closes the popup when it ends,
 * unless a video has been requested.
 */
using JetBrains.Annotations;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;

using Random = UnityEngine.Random;

[UsedImplicitly]
public class BeforeBossProposalPopup : GUIPopup
{
    private const string GEMS_BUTTON_LABEL = "ui.before.boss.gems.button.label";

    [SerializeField] GUIControl showControl;
    [SerializeField] GUIControl chestShowControl;
    [SerializeField] GUIControl chestHideControl;
    [SerializeField] tk2dUIItem continueWithoutAdsButton;
    [SerializeField] tk2dUIItem continueForAdsButton;
    [SerializeField] tk2dUIItem continueForGemsButton;
    [SerializeField] tk2dTextMesh continueForGemsButtonLabel;
    [SerializeField] Transform shineEffectPosition;
    [SerializeField] float closeButtonDelay;
    [SerializeField] GUIControl closeButtonControl;
    [SerializeField] SkeletonAnimation chestAnimation;
    [SerializeField, SpineAnimation] string appearAnimation;
    [SerializeField, SpineAnimation] string idleAnimation;
    [SerializeField, SpineAnimation] string jumpAnimation;
    [SerializeField, SpineAnimation] string openAnimation;
    [SerializeField] Transform chestOpenEffectTransform;
    [SerializeField] float timerFullTime;
    [SerializeField] ProgressBar[] progressBars;
    [SerializeField] float shineEffectScale = 1.0f;

    public static event Action OnChestPopupClaimed;

    StatisticsManager cachedStatisticsManager;
    GUIManager cachedGUIManager;
    /// <summary>
    /// Set once a video is requested, so the countdown ending cannot close the popup while the
    /// video plays; cleared only in OnDisable.
    /// </summary>
    bool isOnVideoFinishEventSubscribed;
    private bool isTimerNeeded;
    private ParticleSystemHandler chestIdleEffect;
    private ParticleSystemHandler chestOpenEffect;

    void Awake()
    {
        // Remote flag, true by default, that decides whether the countdown bars run or are hidden.
        isTimerNeeded = RemoteManager.Instance.GetRemoteValueForKey("IsTimerNeedInBeforeBossPopup", true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        continueWithoutAdsButton.OnClick += ContinueWithoutAdsButton_OnClick;
        continueForAdsButton.OnClick += ContinueForAdsButton_OnClick;
        continueForGemsButton.OnClick += ContinueForGemsButton_OnClick;

        // The ads button ignores taps until showControl finishes showing; the callback in Show
        // enables it.
        continueForAdsButton.enabled = false;
        // OnProgressBarEnded is a static event and its handler takes no argument, so it cannot
        // tell which bar ended.
        ProgressBar.OnProgressBarEnded += ProgressBar_OnProgressBarEnded;
        for (int i = 0; i < progressBars.Length; i++)
        {
            if (isTimerNeeded)
            {
                progressBars[i].IsIgnoreTimeScale = true;
                // The bars run on unscaled time, and their first fill amount is one frame's share
                // of timerFullTime: 0.02 s of a 5 s timer is 0.004.
                progressBars[i].SetFillAmount(Time.unscaledDeltaTime / timerFullTime, false);
            }
            else
            {
                progressBars[i].gameObject.SetActive(false);
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        continueWithoutAdsButton.OnClick -= ContinueWithoutAdsButton_OnClick;
        continueForAdsButton.OnClick -= ContinueForAdsButton_OnClick;
        continueForGemsButton.OnClick -= ContinueForGemsButton_OnClick;

        ProgressBar.OnProgressBarEnded -= ProgressBar_OnProgressBarEnded;
        isOnVideoFinishEventSubscribed = false;
    }

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        cachedStatisticsManager = StatisticsManager.Instance;
        // Forced ads apply once the number of free pre-boss chests opened reaches
        // ProposalManager's FreeBossChestCount; ContinueWithoutAdsButton_OnClick raises that
        // number.
        var showForceAdsButton = cachedStatisticsManager.IsForcedAdsAvailable 
            && cachedStatisticsManager.FreeChestBeforeBossOpenedCount >= ProposalManager.Instance.FreeBossChestCount;

        var showForceAdsForSubscribed = cachedStatisticsManager.IsFirstFoolishRewardAvailable;

        var subscriptionManager = SubscriptionManager.Instance;

        showControl.Show(a =>
        {
            continueForAdsButton.enabled = true;
        });
        chestShowControl.Show();
        closeButtonControl.HideImmediately();

        // Exactly one of the three buttons ends up active. Non-subscribers get the ads button when
        // forced ads apply and the free button otherwise. Subscribers get the free button while
        // the first foolish reward is available and the gems button otherwise. The close button
        // appears after closeButtonDelay only in the ads and gems cases.
        if ((!subscriptionManager.IsSubscriptionActive && showForceAdsButton) || (subscriptionManager.IsSubscriptionActive && !showForceAdsForSubscribed))
        {
            StartCoroutine(ShowButtonAfterDelay(closeButtonDelay));
        }

        continueWithoutAdsButton.gameObject.SetActive((!subscriptionManager.IsSubscriptionActive && !showForceAdsButton) || (subscriptionManager.IsSubscriptionActive && showForceAdsForSubscribed));
        continueForAdsButton.gameObject.SetActive(!subscriptionManager.IsSubscriptionActive && showForceAdsButton);
        continueForGemsButton.gameObject.SetActive(subscriptionManager.IsSubscriptionActive && !showForceAdsForSubscribed);

        // The appear animation plays once, and the looping idle animation is queued on the same
        // track to follow it.
        chestAnimation.State.SetAnimation(0, appearAnimation, false);
        chestAnimation.State.AddAnimation(0, idleAnimation, true, 0);

        chestIdleEffect = ParticleSystemManager.Instance.CreateSystem("FX_Popup_shine_idle_boss", true, shineEffectPosition.position, Quaternion.identity, chestAnimation.transform, TransformMode.World);
        chestIdleEffect.CachedTransform.localScale = Vector3.one * shineEffectScale;
        chestIdleEffect.CachedTransform.localPosition *= tk2dSystem.IsRetina? 2f : 1f;

        if (continueForGemsButton.gameObject.activeSelf)
        {
            continueForGemsButtonLabel.text = string.Format("{0} {1}", LocalisationManager.Instance.GetTextByKey(GEMS_BUTTON_LABEL), subscriptionManager.GemsPriceInsteadOfVideoString);
        }
        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide()
    {
        if (showControl != null)
        {
            showControl.Hide();
        }

        if (chestShowControl != null)
        {
            chestShowControl.Hide();
        }
        
        base.Hide();
    }

    IEnumerator ShowButtonAfterDelay(float delay)
    {
        // Realtime wait, so the delay still passes when Time.timeScale is zero or slowed.
        yield return new WaitForSecondsRealtime(delay);
        closeButtonControl.Show();
    }

    /// <summary>
    /// Opening sequence: it hides showControl and plays the jump animation and then the open
    /// animation. It also swaps the idle shine for the open effect at 1.2 s. At 2 s it runs
    /// onFinished before HideImmediately, so the follow-up popup is requested while this one is
    /// still up.
    /// </summary>
    void ChestHide(Action onFinished = null)
    {
        AudioManager.Instance.PlayAudioWithKey("chest");

        chestAnimation.State.SetAnimation(0, jumpAnimation, false);
        chestAnimation.State.AddAnimation(0, openAnimation, false, 0.0f);

        showControl.Hide();
        chestHideControl.Show();

        if (chestIdleEffect != null)
        {
            Destroy(chestIdleEffect.gameObject);
        }

        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            var chestOpenEffect = ParticleSystemManager.Instance.CreateSystem("FX_Popup_Chest_open_finish", true, Vector3.zero, Quaternion.identity, chestOpenEffectTransform, TransformMode.Local);
            chestOpenEffect.CachedTransform.localScale = Vector3.one;
        }, 1.2f);

        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            if (onFinished != null)
            {
                onFinished();
            }

            HideImmediately();
        }, 2f);
    }

    void ContinueForAdsButton_OnClick()
    {
        continueForAdsButton.enabled = false;
        // Without internet the popup is hidden, a message is shown, and this popup is requested
        // again after it.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Hide();
            GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
            GUIManager.ShowPopup(PopupType.BeforeBossProposal);
        }
        else if (AdvertisingManager.Instance.IsVideoAvailable(string.Empty))
        {
            isOnVideoFinishEventSubscribed = true;

            AdvertisingManager.Instance.ShowVideo(string.Empty, result =>
            {
                // A false result re-enables the button; a true one opens the chest.
                if (result)
                {
                    ChestHide(() =>
                    {
                        LLVibrationManager.PlayVibration(VibrationType.NotificationSuccess);
                        AudioManager.Instance.PlayAudioWithKey("claim");
                        GUIManager.ShowPopup(PopupType.BeforeBossDoubleProposal);

                        cachedStatisticsManager.SendAnalytics("Booster_chest_boss_get");
                    });
                }
                else
                {
                    continueForAdsButton.enabled = true;
                }
            });
        }
        else
        {
            // With no video available, all popups are cleared before the message is shown and this
            // popup is requested again.
            GUIManager.ClearPopups();
            GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoVideo);
            GUIManager.ShowPopup(PopupType.BeforeBossProposal);
        }
    }

    void ContinueWithoutAdsButton_OnClick()
    {
        // Disabled at once so a repeated tap during the open sequence cannot open the chest twice.
        continueWithoutAdsButton.enabled = false;
        ChestHide(() =>
        {
            LLVibrationManager.PlayVibration(VibrationType.NotificationSuccess);
            AudioManager.Instance.PlayAudioWithKey("claim");
            GUIManager.ShowPopup(PopupType.BeforeBossDoubleProposal);
            // Counting free openings here is what later moves non-subscribers to the ads button in
            // Show.
            cachedStatisticsManager.FreeChestBeforeBossOpenedCount++;

            cachedStatisticsManager.SendAnalytics("Booster_chest_boss_get_free");
        });
    }

    void ContinueForGemsButton_OnClick()
    {
        // Gems are checked on tap but taken only in the ChestHide callback, two seconds later.
        if (cachedStatisticsManager.Gems >= SubscriptionManager.Instance.GemsPriceInsteadOfVideo)
        {
            // Disabled at once so a repeated tap during the open sequence cannot pay twice.
            continueForGemsButton.enabled = false;
            ChestHide(() =>
            {
                cachedStatisticsManager.Gems -= SubscriptionManager.Instance.GemsPriceInsteadOfVideo;
                LLVibrationManager.PlayVibration(VibrationType.NotificationSuccess);
                AudioManager.Instance.PlayAudioWithKey("claim");

                cachedStatisticsManager.SendAnalytics("Booster_chest_boss_get_gems");
                GUIManager.ShowPopup(PopupType.BeforeBossDoubleProposal);

                if (OnChestPopupClaimed != null)
                {
                    OnChestPopupClaimed();
                }
            });
        }
        else
        {
            // With too few gems, this popup type is stored as the previous popup before the mini
            // shop opens.
            GUIPopupManager.Instance.PreviousPopup = TypePopup;
            Hide();
            GUIManager.ShowPopup(PopupType.MiniShop);
        }
    }

    protected override void CloseButton_OnClick()
    {
        cachedStatisticsManager.SendAnalytics("Booster_chest_boss_skip");

        ProposalManager.Instance.ShowBanner();
        base.CloseButton_OnClick();
    }

    private void ProgressBar_OnProgressBarEnded()
    {
        // Closes on countdown end only when the timer is in use and no video has been requested.
        if (!isOnVideoFinishEventSubscribed && isTimerNeeded)
        {
            Hide();
        }
    }
}
