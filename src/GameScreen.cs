/*
 * Runs the in-game HUD: the left, right and boss health bars, a priority-aware queue of
 * full-screen announcers, the boss fight and leave buttons together with the membership button,
 * the no-ads offer, and the tutorial finger and announcer prompts. Nearly everything is
 * event-driven: Awake subscribes to static game, menu, popup and store events until OnDestroy,
 * while OnEnable and OnDisable pair the button clicks and tutorial and banner events. Announcers
 * go from ShowAnnouncerComposite into announcerCompositeQueue, and only one shows at a time under
 * isAnnouncerShown. Each finished show raises OnCompositeAnnouncerShowFinish and pulls the next
 * entry. Boss button visibility goes through the CurrentBossButtonsState setter, which reads
 * isMenuOpen, so the menu flag must be updated before the state is assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : GUIScreen
{
    [SerializeField]
    private tk2dUIItem settingsButton;

    [SerializeField]
    private Transform fullEffectTransform;

    /// <summary>
    /// Anchor for the swipe tutorial finger. Tap and hold fingers use FingerTapTransform instead.
    /// </summary>
    public Transform FingerTransform
    {
        get
        {
            return fingerTransform;
        }
    }

    public Transform FingerTapTransform
    {
        get
        {
            return fingerTapTransform;
        }
    }

    [Header("Announcers")]
    [SerializeField]
    private float announcerShowDuration = 1.9f;

    /// <summary>
    /// Show delay applied only to NewLevel announcers. Other types reset the delay to 0.
    /// </summary>
    [SerializeField]
    private float announcerShowDelay = 0.35f;

    /// <summary>
    /// Inspector configuration of announcer types. Null entries are skipped, and when a type
    /// appears twice the first entry wins in CachedAnnouncerComposite.
    /// </summary>
    [SerializeField]
    private List<AnnouncerCompositeInfo> announcerCompositeInfos = new List<AnnouncerCompositeInfo>();

    /// <summary>
    /// Pending announcers in FIFO order. The one on screen has already been dequeued, so Peek
    /// returns the next waiting entry, not the visible one.
    /// </summary>
    private Queue<AnnouncerCompositeInfo> announcerCompositeQueue = new Queue<AnnouncerCompositeInfo>();

    [Header("Bars")]
    [SerializeField]
    private GUIBossHealthBar bossHealthBar;

    [SerializeField]
    private GUIHealthBar leftHealthBar;

    [SerializeField]
    private GUIHealthBar rightHealthBar;

    public GUIBossHealthBar BossHealthBar
    {
        get
        {
            return bossHealthBar;
        }
    }

    [Header("Fade")]
    [SerializeField]
    private tk2dSprite fadeSprite;

    [SerializeField]
    private TweenColor tweenColor;

    [SerializeField]
    private GUIControl controlColor;

    [SerializeField]
    private BoxCollider touchBlocker;

    [Header("Finger")]
    [SerializeField]
    private Transform fingerTransform;

    [SerializeField]
    private Transform fingerTapTransform;

    [Header("Boss fight")]
    [SerializeField]
    private tk2dUIItem bossFightButton;

    [SerializeField]
    private GUIControl bossFightButtonControl;

    [SerializeField]
    private tk2dUIItem bossLeaveButton;

    [SerializeField]
    private GUIControl bossLeaveButtonControl;

    [Header("Diamond membership")]
    [SerializeField]
    private tk2dUIItem diamondMembershipButton;

    [SerializeField]
    private GUIControl diamondMembershipControl;

    [Header("No Ads")]
    [SerializeField]
    private GUIControl noAdsControl;

    [SerializeField]
    private GUIControl noAdsButtonControl;

    [SerializeField]
    private tk2dUIItem noAdsButton;

    [SerializeField]
    private TweenPosition noAdsTween;

    [SerializeField]
    private GUIControl announcerControl;

    [SerializeField]
    private GUIControl tutorialAnnouncerStartMove;

    [SerializeField]
    private GUIControl tutorialAnnouncerFinishMove;

    [SerializeField]
    private tk2dBaseSprite tutorialAnnouncerSprite;

    [SerializeField]
    private tk2dBaseSprite announcerSprite;

    [Serializable]
    public class AnnouncerInfo
    {
        public AnnouncerType type;
        public string spriteName;
    }

    [Serializable]
    public class AnnouncerCompositeInfo
    {
        public AnnouncerCompositeType type;
        public string spriteName;
        public bool isFade;
        /// <summary>
        /// Compared only against the head of the pending queue. A strictly higher value flushes
        /// every pending entry before this one is enqueued.
        /// </summary>
        public int priority;
    }

    [Serializable]
    public class AnnouncerCompositeInfoFade
    {
        public AnnouncerCompositeType type;
        public bool isFade;
    }

    /// <summary>
    /// Built once on first access through CachedAnnouncerComposite and never rebuilt, so later
    /// edits to announcerCompositeInfos are not picked up.
    /// </summary>
    private Dictionary<AnnouncerCompositeType, AnnouncerCompositeInfo> cachedAnnouncerComposite;

    /// <summary>
    /// Set when an entry is dequeued for display and cleared in the show-finish callback. While it
    /// is true, ShowAnnouncerCompositeQueue only leaves new entries waiting.
    /// </summary>
    private bool isAnnouncerShown;

    /// <summary>
    /// Last values received from Level_OnForcedBossFightAvailable. They are kept even while the
    /// menu blocks the buttons, so GUISlidingMenu_OnHideStart can replay them.
    /// </summary>
    private bool isBossFightButtonAvailable;

    private bool isBossActive;

    /// <summary>
    /// True from GUISlidingMenu_OnShow until GUISlidingMenu_OnHideStart. It decides whether the
    /// None state shows or hides the membership button.
    /// </summary>
    private bool isMenuOpen;

    private BossButtonsState currentBossButtonsState;

    /// <summary>
    /// Raised by both the fight and the leave button, since both are wired to
    /// BossFightButton_OnClick.
    /// </summary>
    public static event Action OnBossFightButtonClick;

    /// <summary>
    /// Raised for announcers that finish showing, for pending ones dropped by a higher priority,
    /// and directly for MakeItRain and Shoot by the ProposalManager handlers.
    /// </summary>
    public static event Action<AnnouncerCompositeType> OnCompositeAnnouncerShowFinish;

    public static event Action OnInitialized;

    /// <summary>
    /// Lazily maps types to configuration with AnnouncerCompositeTypeComparer as the key comparer.
    /// For example, a list [Tap a, null, Tap b, Swipe c] yields {Tap: a, Swipe: c}.
    /// </summary>
    private Dictionary<AnnouncerCompositeType, AnnouncerCompositeInfo> CachedAnnouncerComposite
    {
        get
        {
            if (cachedAnnouncerComposite == null)
            {
                cachedAnnouncerComposite = new Dictionary<AnnouncerCompositeType, AnnouncerCompositeInfo>(new AnnouncerCompositeTypeComparer());
                for (int i = 0, n = announcerCompositeInfos.Count; i < n; i++)
                {
                    var compositeInfo = announcerCompositeInfos[i];
                    // Skipping existing keys keeps Add from throwing on duplicate types and makes
                    // the earliest entry win.
                    if (compositeInfo != null && !cachedAnnouncerComposite.ContainsKey(compositeInfo.type))
                    {
                        cachedAnnouncerComposite.Add(compositeInfo.type, compositeInfo);
                    }
                }
            }

            return cachedAnnouncerComposite;
        }
    }

    public BossButtonsState CurrentBossButtonsState
    {
        get
        {
            return currentBossButtonsState;
        }

        // Applies visibility for the new state before storing it. There is no early return for an
        // unchanged value, so assigning the same state re-runs the checks. The membership control
        // is touched only when ProposalManager reports its button available: None shows it with
        // the menu closed and hides it with the menu open, Leave hides it, and Fight shows it
        // regardless of the menu.
        private set
        {
            switch (value)
            {
                case BossButtonsState.None:
                    bossLeaveButtonControl.Hide();
                    bossFightButtonControl.Hide();
                    if (diamondMembershipControl.IsHidden && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible &&
                        !isMenuOpen)
                    {
                        diamondMembershipControl.Show();
                    }
                    if (diamondMembershipControl.IsShown && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible &&
                        isMenuOpen)
                    {
                        diamondMembershipControl.Hide();
                    }
                    break;
                case BossButtonsState.Leave:
                    bossLeaveButtonControl.Show();
                    bossFightButtonControl.Hide();
                    if (diamondMembershipControl.IsShown && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible)
                    {
                        diamondMembershipControl.Hide();
                    }
                    break;
                case BossButtonsState.Fight:
                    bossLeaveButtonControl.Hide();
                    // Show is called only from the hidden state, so repeated Fight assignments do
                    // not call it again while the button is already visible.
                    if (bossFightButtonControl.IsHidden)
                    {
                        bossFightButtonControl.Show();
                    }
                    if (diamondMembershipControl.IsHidden && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible)
                    {
                        diamondMembershipControl.Show();
                    }

                    break;
            }

            currentBossButtonsState = value;
        }
    }

    /// <summary>
    /// Unity calls Start after Awake, so the event handlers are already attached when the widgets
    /// are put into their starting hidden state.
    /// </summary>
    private void Start()
    {
        touchBlocker.gameObject.SetActive(false);
        
        leftHealthBar.Hide(true);
        rightHealthBar.Hide(true);
        bossHealthBar.Hide(true);

        announcerControl.HideImmediately();

        bossFightButtonControl.HideImmediately();

        // The no-ads offer is shown only when no-ads is not owned, forced ads are available and
        // the tutorial sequence has passed. StatisticsManager_OnLevelStageChanged repeats this
        // exact rule.
        if (SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable ||
            !SingletonMonoBehaviour<StatisticsManager>.Instance.IsForcedAdsAvailable ||
            !SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialSequencePass)
        {
            noAdsControl.HideImmediately();
            noAdsButtonControl.HideImmediately();
            noAdsButton.enabled = false;
        }
        else
        {
            // This branch does not change noAdsButton.enabled. AdvertisingManager_OnBanerShow
            // switches it on only when it is currently disabled.
            noAdsControl.ShowImmediately();
            noAdsButtonControl.ShowImmediately();
        }

        tutorialAnnouncerStartMove.HideImmediately();
        tutorialAnnouncerFinishMove.HideImmediately();

        // Raised last, so listeners see the HUD after every initial hide and show above has been
        // applied.
        if(OnInitialized != null)
        {
            OnInitialized();
        }
    }

    /// <summary>
    /// Static events keep a reference to this instance through their delegates. Each subscription
    /// here is removed in OnDestroy, so a destroyed screen is not called later. These handlers stay
    /// attached even while the component is disabled.
    /// </summary>
    private void Awake()
    {
        StatisticsManager.OnLevelStageChanged += StatisticsManager_OnLevelStageChanged;

        Level.OnForcedBossFightAvailable += Level_OnForcedBossFightAvailable;
        Level.OnBossLifetimeChanged += Level_OnBossLifetimeChanged;

        Level.OnCharacterAppear += Level_OnCharacterAppear;
        Level.OnCharacterBeganDisappear += Level_OnCharacterBeganDisappear;
        Level.OnCharacterHealthChanged += Level_OnCharacterHealthChanged;

        Level.OnNeedShowAnnouncer += Level_OnNeedShowAnnouncer;

        GUISlidingMenu.OnShow += GUISlidingMenu_OnShow;
        GUISlidingMenu.OnHideFinish += GUISlidingMenu_OnHideFinish;
        GUISlidingMenu.OnHideStart += GUISlidingMenu_OnHideStart;

        BoosterChecker.OnBoosterStart += BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish += BoosterChecker_OnBoosterFinish;

        ProposalManager.OnAutotapNeedStart += ProposalManager_OnAutotapNeedStart;
        ProposalManager.OnMoneyRainNeedStart += ProposalManager_OnMoneyRainNeedStart;

        StoreItem.OnOpenShopItem += StoreItem_OnOpenShopItem;

        TutorialBase.OnTutorialStart += TutorialBase_OnTutorialStart;
        TutorialManager.OnTutorialPass += TutorialManager_OnTutorialPass;

        GUIGiftButton.OnClick += GUIGiftButton_OnClick;

        RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;

        GUIPopup.OnShow += GUIPopup_OnShow;
        GUIPopup.OnHide += GUIPopup_OnHide;
    }

    private void OnDestroy()
    {
        StatisticsManager.OnLevelStageChanged -= StatisticsManager_OnLevelStageChanged;

        Level.OnForcedBossFightAvailable -= Level_OnForcedBossFightAvailable;
        Level.OnBossLifetimeChanged -= Level_OnBossLifetimeChanged;

        Level.OnCharacterAppear -= Level_OnCharacterAppear;
        Level.OnCharacterBeganDisappear -= Level_OnCharacterBeganDisappear;
        Level.OnCharacterHealthChanged -= Level_OnCharacterHealthChanged;

        Level.OnNeedShowAnnouncer -= Level_OnNeedShowAnnouncer;

        GUISlidingMenu.OnShow -= GUISlidingMenu_OnShow;
        GUISlidingMenu.OnHideFinish -= GUISlidingMenu_OnHideFinish;
        GUISlidingMenu.OnHideStart -= GUISlidingMenu_OnHideStart;

        BoosterChecker.OnBoosterStart -= BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish -= BoosterChecker_OnBoosterFinish;

        ProposalManager.OnAutotapNeedStart -= ProposalManager_OnAutotapNeedStart;
        ProposalManager.OnMoneyRainNeedStart -= ProposalManager_OnMoneyRainNeedStart;

        StoreItem.OnOpenShopItem -= StoreItem_OnOpenShopItem;

        TutorialBase.OnTutorialStart -= TutorialBase_OnTutorialStart;
        TutorialManager.OnTutorialPass -= TutorialManager_OnTutorialPass;

        GUIGiftButton.OnClick -= GUIGiftButton_OnClick;

        RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;

        GUIPopup.OnShow -= GUIPopup_OnShow;
        GUIPopup.OnHide -= GUIPopup_OnHide;
    }

    /// <summary>
    /// These subscriptions live only while the component is enabled. Button clicks, tutorial finger
    /// events, progress resets and banner events are ignored while it is disabled.
    /// </summary>
    private void OnEnable()
    {
        bossFightButton.OnClick += BossFightButton_OnClick;
        // The leave button deliberately shares the fight handler, so both raise the same
        // OnBossFightButtonClick event.
        bossLeaveButton.OnClick += BossFightButton_OnClick;
        settingsButton.OnClick += SettingsButton_OnClick;

        noAdsButton.OnClick += NoAdsButton_OnClick;

        diamondMembershipButton.OnClick += DiamondMembershipButton_OnClick;

        SwipeTutorial.OnShowFinger += SwipeTutorial_OnShowFinger;
        SwipeTutorial.OnHideFinger += SwipeTutorial_OnHideFinger;

        TapTutorial.OnShowFinger += TapTutorial_OnShowFinger;
        TapTutorial.OnHideFinger += TapTutorial_OnHideFinger;

        CatFirstTutorial.OnShowAnnouncer += CatFirstTutorial_OnShowAnnouncer;
        CatFirstTutorial.OnHideAnnouncer += CatFirstTutorial_OnHideAnnouncer;

        HouseManager.OnProgressReset += HouseManager_OnProgressReset;

        AdvertisingManager.OnBanerShow += AdvertisingManager_OnBanerShow;
    }

    private void OnDisable()
    {
        bossFightButton.OnClick -= BossFightButton_OnClick;
        bossLeaveButton.OnClick -= BossFightButton_OnClick;
        settingsButton.OnClick -= SettingsButton_OnClick;

        noAdsButton.OnClick -= NoAdsButton_OnClick;

        diamondMembershipButton.OnClick -= DiamondMembershipButton_OnClick;

        SwipeTutorial.OnShowFinger -= SwipeTutorial_OnShowFinger;
        SwipeTutorial.OnHideFinger -= SwipeTutorial_OnHideFinger;

        TapTutorial.OnShowFinger -= TapTutorial_OnShowFinger;
        TapTutorial.OnHideFinger -= TapTutorial_OnHideFinger;

        CatFirstTutorial.OnShowAnnouncer -= CatFirstTutorial_OnShowAnnouncer;
        CatFirstTutorial.OnHideAnnouncer -= CatFirstTutorial_OnHideAnnouncer;

        HouseManager.OnProgressReset -= HouseManager_OnProgressReset;

        AdvertisingManager.OnBanerShow -= AdvertisingManager_OnBanerShow;
    }

    /// <summary>
    /// Does nothing when tweenColor is unassigned. A fade-out plays the colour tween reversed, and
    /// the sprite is turned off only in the controlColor.Show callback after a fade-out.
    /// </summary>
    public void ChangeFade(bool isFadeIn, float duration = 1.0f)
    {
        if (tweenColor != null)
        {
            fadeSprite.gameObject.SetActive(true);

            tweenColor.IsReversed = !isFadeIn;

            // Scales the time by the part of the fade still to cover, so an interrupted fade
            // carries on from where it stopped. With Factor 0.3 and duration 1, a fade-in gets 0.7
            // and a fade-out gets 0.3.
            float factor = tweenColor.IsReversed ? tweenColor.Factor : 1 - tweenColor.Factor;
            tweenColor.duration = duration * factor;
            tweenColor.enabled = true;

            controlColor.Show((obj) => 
                {
                    if (!isFadeIn)
                    {
                        fadeSprite.gameObject.SetActive(false);
                    }
                });
        }
    }

    /// <summary>
    /// Does nothing when the queue is empty or an announcer is already on screen. The entry stays
    /// queued until the current show callback calls this again.
    /// </summary>
    private void ShowAnnouncerCompositeQueue(Queue<AnnouncerCompositeInfo> queue)
    {
        if (queue.Count > 0 && !isAnnouncerShown)
        {
            isAnnouncerShown = true;
            AnnouncerCompositeInfo info = queue.Dequeue();

            if (info != null)
            {
                ShowAnnouncer(info);
            }
        }
    }

    /// <summary>
    /// Sets the sprite, optionally fades the camera in over 0.2 seconds, configures the tweens and
    /// plays the show. The finish callback chains the next queued announcer.
    /// </summary>
    private void ShowAnnouncer(AnnouncerCompositeInfo info)
    {
        announcerSprite.SetSprite(info.spriteName);

        if (info.isFade)
        {
            SingletonMonoBehaviour<CameraController>.Instance.ChangeFade(true, 0.2f, this, false);
        }

        // The shared tween data is changed in place, so both branches must write duration and
        // delay. Otherwise a NewLevel timing would leak into the next announcer.
        if (info.type == AnnouncerCompositeType.NewLevel)
        {
            SingletonMonoBehaviour<ParticleSystemManager>.Instance.PlaySystemOnce("FX_Level_up_full",
                Vector3.zero, Quaternion.identity, fullEffectTransform, TransformMode.Local);

            var tweens = announcerControl.TweensData;
            for (int i = 0, n = tweens.Count; i < n; i++)
            {
                var tweenData = tweens[i];
                if (tweenData != null)
                {
                    tweenData.tween.duration = announcerShowDuration;
                    tweenData.showDelay = announcerShowDelay;
                }
            }
        }
        else
        {
            var tweens = announcerControl.TweensData;
            for (int i = 0, n = tweens.Count; i < n; i++)
            {
                var tweenData = tweens[i];
                if (tweenData != null)
                {
                    tweenData.tween.duration = 1.2f;
                    tweenData.showDelay = 0.0f;
                }
            }
        }

        // Input is disabled only for NewLevel and NewLocation outside the house tutorial. The
        // finish callback re-reads the same conditions to enable it again, so the two checks must
        // stay identical.
        if (SingletonMonoBehaviour<HouseManager>.Instance.IsHouseTutorialNotActive)
        {
            if (info.type == AnnouncerCompositeType.NewLevel || info.type == AnnouncerCompositeType.NewLocation)
            {
                GUIManager.InputDisable(this);
            }
        }

        // The order in the callback matters. The camera fades back over 0.5 seconds, listeners are
        // told the type finished, the busy flag is cleared and the next queued announcer starts,
        // and only then are level-end popups opened.
        announcerControl.Show((obj) =>
            {
                if (info.isFade)
                {
                    SingletonMonoBehaviour<CameraController>.Instance.ChangeFade(false, 0.5f, this, false);
                }

                if (OnCompositeAnnouncerShowFinish != null)
                {
                    OnCompositeAnnouncerShowFinish(info.type);
                }

                isAnnouncerShown = false;
                ShowAnnouncerCompositeQueue(announcerCompositeQueue);

                if (SingletonMonoBehaviour<HouseManager>.Instance.IsHouseTutorialNotActive)
                {
                    if (info.type == AnnouncerCompositeType.NewLevel || info.type == AnnouncerCompositeType.NewLocation)
                    {
                        // Boss result path: the banner is hidden and an interstitial is shown
                        // first only when the remote key IsBeforeBossPopup is true (default false)
                        // and ads are allowed. After that the BossResult popup opens.
                        if (SingletonMonoBehaviour<StatisticsManager>.Instance.IsNeedShowBossResult)
                        {
                            SingletonMonoBehaviour<ProposalManager>.Instance.HideBanner();

                            if (SingletonMonoBehaviour<RemoteManager>.Instance.GetRemoteValueForKey("IsBeforeBossPopup", false) && SingletonMonoBehaviour<StatisticsManager>.Instance.IsForcedAdsAvailable && !SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable)
                            {
                                SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowInterstitial(string.Empty);
                            }
                            GUIManager.ShowPopup(PopupType.BossResult);
                        }
                        else
                        {
                            // Without a boss result, the alternative subscription popup may open,
                            // and its time is recorded in LastFoolishSubscribe.
                            if (SingletonMonoBehaviour<ProposalManager>.Instance.IsFoolishSubscribeAvalaible)
                            {
                                GUIManager.ShowPopup(PopupType.AutoRenewableSubscriptionFoolish);
                                SingletonMonoBehaviour<StatisticsManager>.Instance.LastFoolishSubscribe = DateTime.Now;
                            }
                        }

                        // IsNeedShowBossResult is read again here. The session counter is
                        // increased only on the branch where no boss result popup was requested.
                        if (!SingletonMonoBehaviour<StatisticsManager>.Instance.IsNeedShowBossResult)
                        {
                            SingletonMonoBehaviour<StatisticsManager>.Instance.BossResultPopupsInCurrentSession++;
                        }

                        GUIManager.InputEnable(this);
                    }
                }
            });
    }

    /// <summary>
    /// Types missing from the configuration are ignored. An entry with equal or lower priority than
    /// the queue head is simply appended. A strictly higher one first drops all pending entries and
    /// reports each through OnCompositeAnnouncerShowFinish. The announcer already on screen is
    /// never interrupted.
    /// </summary>
    public void ShowAnnouncerComposite(AnnouncerCompositeType type)
    {
        AnnouncerCompositeInfo info = null;

        if (CachedAnnouncerComposite.TryGetValue(type, out info))
        {
            if (announcerCompositeQueue.Count > 0)
            {
                AnnouncerCompositeInfo front = announcerCompositeQueue.Peek();
                // Only the head is compared. With pending [A p1, B p5] and a new C p3, 3 > 1 drops
                // both A and B, even though B outranks C.
                if (info.priority > front.priority)
                {
                    while (announcerCompositeQueue.Count > 0)
                    {
                        AnnouncerCompositeInfo item = announcerCompositeQueue.Dequeue();

                        if (OnCompositeAnnouncerShowFinish != null && item != null)
                        {
                            OnCompositeAnnouncerShowFinish(item.type);
                        }
                    }
                }
            }

            announcerCompositeQueue.Enqueue(info);

            ShowAnnouncerCompositeQueue(announcerCompositeQueue);
        }
    }

    /// <summary>
    /// Hides only noAdsControl. The button control and the button's enabled flag are left as they
    /// are.
    /// </summary>
    public void AndroidSubscriptionBuyed()
    {
        noAdsControl.HideImmediately();
    }

    /// <summary>
    /// Keys only on the button's enabled flag and makes no purchase check. It re-shows the no-ads
    /// widgets with animation whenever a banner appears while the button is off.
    /// </summary>
    private void AdvertisingManager_OnBanerShow()
    {
        if (!noAdsButton.enabled)
        {
            noAdsControl.Show();
            noAdsButtonControl.Show();
            noAdsButton.enabled = true;
        }
    }

    /// <summary>
    /// Ends the lock set in GUIPopup_OnShow. It reacts only to the Cat popup, so other popups leave
    /// these buttons alone.
    /// </summary>
    private void GUIPopup_OnHide(GUIPopup popup)
    {
        if (popup.TypePopup == PopupType.Cat)
        {
            settingsButton.enabled = true;
            diamondMembershipButton.enabled = true;
        }
    }

    /// <summary>
    /// While the Cat popup is open, the settings and membership buttons ignore taps.
    /// </summary>
    private void GUIPopup_OnShow(GUIPopup popup)
    {
        if (popup.TypePopup == PopupType.Cat)
        {
            settingsButton.enabled = false;
            diamondMembershipButton.enabled = false;
        }
    }

    private void SettingsButton_OnClick()
    {
        GUIManager.ShowPopup(PopupType.Settings);
    }

    private void BossFightButton_OnClick()
    {
        if (OnBossFightButtonClick != null)
        {
            OnBossFightButtonClick();
        }
    }

    /// <summary>
    /// With the menu open, an available boss fight is only recorded, not shown. Unavailability
    /// switches to None even with the menu open. For example, available with isStartBossFight true
    /// gives Leave, and with it false gives Fight.
    /// </summary>
    private void Level_OnForcedBossFightAvailable(bool isAvailable, bool isStartBossFight)
    {
        if (isAvailable)
        {
            if (!isMenuOpen)
            {
                CurrentBossButtonsState = isStartBossFight ? BossButtonsState.Leave : BossButtonsState.Fight;
            }
        }
        else
        {
            CurrentBossButtonsState = BossButtonsState.None;
        }

        isBossFightButtonAvailable = isAvailable;
        isBossActive = isStartBossFight;
    }

    /// <summary>
    /// IsHouseTutorialNotActive being false means the house tutorial is due, so the "house"
    /// tutorial starts on each stage change.
    /// </summary>
    private void StatisticsManager_OnLevelStageChanged(int level)
    {
        if (!SingletonMonoBehaviour<HouseManager>.Instance.IsHouseTutorialNotActive)
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.StartTutorial("house");
        }

        if (SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable ||
            !SingletonMonoBehaviour<StatisticsManager>.Instance.IsForcedAdsAvailable ||
            !SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialSequencePass)
        {
            noAdsControl.HideImmediately();
            noAdsButtonControl.HideImmediately();
            noAdsButton.enabled = false;
        }
        else
        {
            noAdsControl.ShowImmediately();
            noAdsButtonControl.ShowImmediately();
        }
    }

    /// <summary>
    /// Dividing 30 by 120 gives a fraction of 0.25 with 30 passed as the raw value. A totalHealth
    /// of 0 yields Infinity or NaN in float arithmetic rather than an exception. Level states other
    /// than the two cases are ignored.
    /// </summary>
    private void Level_OnCharacterHealthChanged(bool isLeft, float currentHealth, float totalHealth, LevelState currentLevelState)
    {
        float healthFraction = (currentHealth / totalHealth);

        switch (currentLevelState)
        {
            case LevelState.UsualDancers:
                GUIHealthBar healthBar = isLeft ? leftHealthBar : rightHealthBar;
                healthBar.SetHealthValue(healthFraction, currentHealth);
                break;
            case LevelState.BossDancers:
                bossHealthBar.SetHealthValue(healthFraction, currentHealth);
                break;
        }
    }

    /// <summary>
    /// Hides with false, unlike the Hide(true) calls in Start and on progress restore.
    /// </summary>
    private void Level_OnCharacterBeganDisappear(bool isLeft, LevelState currentLevelState)
    {
        switch (currentLevelState)
        {
            case LevelState.UsualDancers:
                GUIHealthBar healthBar = isLeft ? leftHealthBar : rightHealthBar;
                healthBar.Hide(false);
                break;
            case LevelState.BossDancers:
                bossHealthBar.Hide(false);
                break;
        }
    }

    /// <summary>
    /// Projects the character's world position to screen space with the main camera and back into
    /// the GUI camera's world space. Zeroing z keeps the bar on the GUI plane over the character.
    /// </summary>
    private void Level_OnCharacterAppear(bool isLeft, Vector3 position, float totalHealth, LevelState currentLevelState)
    {
        Vector3 barPosition = SingletonMonoBehaviour<CameraController>.Instance.CachedMainCamera.ScreenCamera.WorldToScreenPoint(position);
        barPosition = GUIManager.GUICamera.ScreenCamera.ScreenToWorldPoint(barPosition);
        barPosition.z = 0;

        switch (currentLevelState)
        {
            case LevelState.UsualDancers:
                GUIHealthBar guiBar = isLeft ? leftHealthBar : rightHealthBar;
                guiBar.CachedTransform.position = barPosition;
                guiBar.SetHealthValue(1.0f, totalHealth);
                guiBar.Show(false);
                break;
            // The boss bar is shown before its value is set, the reverse of the usual bar, and its
            // booster flag is reset for the new boss.
            case LevelState.BossDancers:
                bossHealthBar.CachedTransform.position = barPosition;
                bossHealthBar.Show(false);
                bossHealthBar.SetHealthValue(1.0f, totalHealth);
                bossHealthBar.IsBoostersEventSended = false;
                break;
        }
    }

    /// <summary>
    /// SetTime takes the total first and the remaining time second, the reverse of this handler's
    /// parameters. The side flag is not used.
    /// </summary>
    private void Level_OnBossLifetimeChanged(bool isLeftCharacter, float remainLifetime, float totalLifetime)
    {
        bossHealthBar.SetTime(totalLifetime, remainLifetime);
    }

    /// <summary>
    /// Turns the bars back on only after the menu has fully hidden. GUISlidingMenu_OnShow turns
    /// them off.
    /// </summary>
    private void GUISlidingMenu_OnHideFinish(GUISlidingMenu obj)
    {
        StuffUtility.SetObjectActive(bossHealthBar.gameObject, true);
        StuffUtility.SetObjectActive(leftHealthBar.gameObject, true);
        StuffUtility.SetObjectActive(rightHealthBar.gameObject, true);
    }

    private void GUISlidingMenu_OnHideStart(GUISlidingMenu obj)
    {
        // This is the nested conditional form of the same mapping used in
        // Level_OnForcedBossFightAvailable. It runs once isMenuOpen is false, so the None case
        // shows the membership button again.
        isMenuOpen = false;
        CurrentBossButtonsState = isBossFightButtonAvailable ? isBossActive ? BossButtonsState.Leave : BossButtonsState.Fight : BossButtonsState.None;
        // An active subscription hides the membership control at once, even if the None setter
        // just showed it.
        if (CurrentBossButtonsState == BossButtonsState.None && SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive)
        {
            diamondMembershipControl.HideImmediately();
        }
    }

    /// <summary>
    /// Sets isMenuOpen before assigning None, so the setter sees the open menu and hides the
    /// membership button.
    /// </summary>
    private void GUISlidingMenu_OnShow(GUISlidingMenu arg1, ShowedContentType arg2)
    {
        StuffUtility.SetObjectActive(bossHealthBar.gameObject, false);
        StuffUtility.SetObjectActive(leftHealthBar.gameObject, false);
        StuffUtility.SetObjectActive(rightHealthBar.gameObject, false);
        
        isMenuOpen = true;

        CurrentBossButtonsState = BossButtonsState.None;
    }

    private void Level_OnNeedShowAnnouncer(AnnouncerCompositeType type)
    {
        ShowAnnouncerComposite(type);
    }

    /// <summary>
    /// Raises the finish event without showing anything, so listeners waiting on a MakeItRain
    /// announcer can start the effect directly.
    /// </summary>
    private void ProposalManager_OnMoneyRainNeedStart()
    {
        if (OnCompositeAnnouncerShowFinish != null)
        {
            OnCompositeAnnouncerShowFinish(AnnouncerCompositeType.MakeItRain);
        }
    }

    /// <summary>
    /// As with money rain, listeners receive a Shoot finish without an on-screen announcer.
    /// </summary>
    private void ProposalManager_OnAutotapNeedStart()
    {
        if (OnCompositeAnnouncerShowFinish != null)
        {
            OnCompositeAnnouncerShowFinish(AnnouncerCompositeType.Shoot);
        }
    }

    /// <summary>
    /// Looks up the hold finger by the same key used when it was created. It is destroyed only
    /// after its hide animation completes.
    /// </summary>
    private void BoosterChecker_OnBoosterFinish(ActionBoosterType type)
    {
        if (type == ActionBoosterType.Autotap)
        {
            GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.GetFinger("hold_finger");

            if (finger != null)
            {
                finger.StopAnimation();
                finger.Hide(false, _ =>
                    {
                        SingletonMonoBehaviour<TutorialManager>.Instance.DestroyFinger("hold_finger");
                    });
            }
        }
    }

    /// <summary>
    /// The hold finger shares the tap anchor and sorting order 12 in the GUI_Screen layer. It is
    /// removed in BoosterChecker_OnBoosterFinish.
    /// </summary>
    private void BoosterChecker_OnBoosterStart(ActionBoosterType type)
    {
        if (type == ActionBoosterType.Autotap)
        {
            GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.CreateFinger("hold_finger", fingerTapTransform, Vector3.zero, default(Quaternion), TransformMode.Local);

            finger.SetSortingLayer(SortingLayer.NameToID("GUI_Screen"), 12);

            finger.PlayAnimation(GUIFinger.AnimationType.Hold);
            finger.Show(false, _ =>
                {

                });
        }
    }

    /// <summary>
    /// Only diamond gifts are handled here. Other gift types do nothing.
    /// </summary>
    private void GUIGiftButton_OnClick(GiftType type)
    {
        switch (type)
        {
            case GiftType.Diamonds:
                SingletonMonoBehaviour<ProposalManager>.Instance.GetGift();
                break;
        }
    }

    /// <summary>
    /// Finds the offer whose id is "noads". If it is missing or not a StoreItemOfferNoAds, the cast
    /// gives null and nothing happens. Input is disabled during the purchase and re-enabled in the
    /// callback whatever the result.
    /// </summary>
    private void NoAdsButton_OnClick()
    {
        StoreItemOfferNoAds storeItem = SingletonMonoBehaviour<ShopManager>.Instance.StoreItemsOffers.Find((StoreItem obj) =>
            {
                return obj.ShopItemID == "noads";
            }) as StoreItemOfferNoAds;

        if (storeItem != null)
        {
            if (storeItem.CanBuyOffer)
            {
                GUIManager.InputDisable(this);

                storeItem.Buy((result) =>
                    {
                        GUIManager.InputEnable(this);
                    });
            }
        }
    }

    /// <summary>
    /// Opening the no-ads item or any of the three membership items hides the no-ads widgets and
    /// disables the button.
    /// </summary>
    private void StoreItem_OnOpenShopItem(StoreItem obj)
    {
        if (obj.ShopItemID == "noads" || obj.ShopItemID == "diamondweekly" ||
            obj.ShopItemID == "diamondmonthly" || obj.ShopItemID == "diamondyearly")
        {
            noAdsControl.Hide();
            noAdsButtonControl.Hide();
            noAdsButton.enabled = false;
        }
    }

    /// <summary>
    /// After a restore, the no-ads widgets and banner are hidden only if no-ads is owned. All three
    /// health bars are hidden in every case.
    /// </summary>
    private void RestoreProgressPopup_OnProgressRestored()
    {
        if (SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable)
        {
            noAdsControl.Hide();
            noAdsButtonControl.Hide();
            noAdsButton.enabled = false;
            SingletonMonoBehaviour<ProposalManager>.Instance.HideBanner();
        }

        bossHealthBar.Hide(true);
        leftHealthBar.Hide(true);
        rightHealthBar.Hide(true);
    }

    private void TutorialManager_OnTutorialPass()
    {

    }

    /// <summary>
    /// Any tutorial start clears both tutorial announcer controls immediately, so a new prompt
    /// begins from the hidden state.
    /// </summary>
    private void TutorialBase_OnTutorialStart(string key)
    {
        tutorialAnnouncerStartMove.HideImmediately();
        tutorialAnnouncerFinishMove.HideImmediately();
    }

    /// <summary>
    /// The finish-move announcer is shown only after the tap finger has finished hiding and been
    /// destroyed.
    /// </summary>
    private void TapTutorial_OnHideFinger()
    {
        GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.GetFinger("tap_finger");

        if (finger != null)
        {
            finger.StopAnimation();
            finger.Hide(false, _ =>
                {
                    SingletonMonoBehaviour<TutorialManager>.Instance.DestroyFinger("tap_finger");

                    tutorialAnnouncerFinishMove.Show();
                });
        }
    }

    /// <summary>
    /// The tap finger uses the tap anchor and sorting order 12. The start-move control is hidden
    /// immediately and then shown, so its show plays from the hidden state. If Tap is not
    /// configured, the previous sprite stays.
    /// </summary>
    private void TapTutorial_OnShowFinger()
    {
        GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.CreateFinger("tap_finger", fingerTapTransform, Vector3.zero, default(Quaternion), TransformMode.Local);

        finger.SetSortingLayer(SortingLayer.NameToID("GUI_Screen"), 12);

        finger.PlayAnimation(GUIFinger.AnimationType.Tap);
        finger.Show(false, _ =>
            {

            });

        tutorialAnnouncerStartMove.HideImmediately();
        tutorialAnnouncerStartMove.Show();

        tutorialAnnouncerFinishMove.HideImmediately();

        AnnouncerCompositeInfo info = null;

        if (CachedAnnouncerComposite.TryGetValue(AnnouncerCompositeType.Tap, out info))
        {
            tutorialAnnouncerSprite.SetSprite(info.spriteName);
        }
    }

    /// <summary>
    /// Mirrors TapTutorial_OnHideFinger for the "swipe_finger" key.
    /// </summary>
    private void SwipeTutorial_OnHideFinger()
    {
        GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.GetFinger("swipe_finger");

        if (finger != null)
        {
            finger.StopAnimation();
            finger.Hide(false, _ =>
                {
                    SingletonMonoBehaviour<TutorialManager>.Instance.DestroyFinger("swipe_finger");

                    tutorialAnnouncerFinishMove.Show();
                });
        }
    }

    /// <summary>
    /// Unlike the tap finger, the swipe finger uses fingerTransform and sorting order 10.
    /// </summary>
    private void SwipeTutorial_OnShowFinger()
    {
        GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.CreateFinger("swipe_finger", fingerTransform, Vector3.zero, default(Quaternion), TransformMode.Local);

        finger.SetSortingLayer(SortingLayer.NameToID("GUI_Screen"), 10);

        finger.PlayAnimation(GUIFinger.AnimationType.Swipe);
        finger.Show(false, _ =>
            {

            });

        tutorialAnnouncerStartMove.HideImmediately();
        tutorialAnnouncerStartMove.Show();

        tutorialAnnouncerFinishMove.HideImmediately();

        AnnouncerCompositeInfo info = null;

        if (CachedAnnouncerComposite.TryGetValue(AnnouncerCompositeType.Swipe, out info))
        {
            tutorialAnnouncerSprite.SetSprite(info.spriteName);
        }
    }

    /// <summary>
    /// Cat tutorial prompts have no finger, so finishing only plays the finish-move control.
    /// </summary>
    private void CatFirstTutorial_OnHideAnnouncer()
    {
        tutorialAnnouncerFinishMove.Show();
    }

    /// <summary>
    /// Same prompt sequence as the finger tutorials, but with the TapToStart sprite.
    /// </summary>
    private void CatFirstTutorial_OnShowAnnouncer()
    {
        tutorialAnnouncerStartMove.HideImmediately();
        tutorialAnnouncerStartMove.Show();

        tutorialAnnouncerFinishMove.HideImmediately();

        AnnouncerCompositeInfo info = null;

        if (CachedAnnouncerComposite.TryGetValue(AnnouncerCompositeType.TapToStart, out info))
        {
            tutorialAnnouncerSprite.SetSprite(info.spriteName);
        }
    }

    /// <summary>
    /// Clears the available flag so a later menu close replays None. isBossActive is left unchanged
    /// but is read only when the flag is true.
    /// </summary>
    private void HouseManager_OnProgressReset()
    {
        CurrentBossButtonsState = BossButtonsState.None;
        isBossFightButtonAvailable = false;
    }

    /// <summary>
    /// Opens the subscription popup through the GUIPopupManager instance, while the settings button
    /// uses the static GUIManager.ShowPopup.
    /// </summary>
    private void DiamondMembershipButton_OnClick()
    {
        SingletonMonoBehaviour<GUIPopupManager>.Instance.ShowPopup(PopupType.AutoRenewableSubscription);
    }
}
