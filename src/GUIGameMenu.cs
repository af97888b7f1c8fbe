/*
 * Runs the in-game tab menu: four tab buttons open, switch or close a sliding content panel, and
 * the house, reputation and subscription-offer controls are shown or hidden around it. Start sets
 * the buttons by whether the "character_upgrade" tutorial is passed, shows or hides booster
 * buttons by each booster's open state, and sets the prestige button's label, sprite, shine and
 * bounce from HouseManager. OnEnable and OnDisable add and remove a matching set of button and
 * static event handlers. Most handlers refresh badges, button enablement, booster buttons or the
 * prestige button. ClickButton is the shared path for all four tabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIGameMenu : MonoBehaviour
{
	/// <summary>
	/// Static, so listeners hear tab clicks from any instance. ClickButton raises it with the
	/// clicked tab's content type before it closes or switches the panel.
	/// </summary>
	public static Action<ShowedContentType> OnMenuButtonClick;
	/// <summary>
	/// ClickButton picks an entry by contentType to tint both the selected tab button and the
	/// sliding menu.
	/// </summary>
	[SerializeField]
	private List<ColorScheme> colorSchemes = new List<ColorScheme>();

	[SerializeField]
	private GUIMenuButton reputationButton;

	[SerializeField]
	private GUIMenuButton houseButton;

	[SerializeField]
	private GUIMenuButton boostersButton;

	[SerializeField]
	private GUIMenuButton achievementsButton;

	[SerializeField]
	private GUISlidingMenu slidingMenu;

	/// <summary>
	/// Each entry carries its own BoosterType. Start, the restore handler, the level-stage handler
	/// and OpenBooster walk this list in order.
	/// </summary>
	[SerializeField]
	private List<GUIBoosterButton> boosterButtons = new List<GUIBoosterButton>();

	[SerializeField]
	private GUIControl menuControl;

	[SerializeField]
	private GUIControl houseControl;

	[SerializeField]
	private GUIControl reputationControl;

	[SerializeField]
	private GUIControl diamondMembershipControl;

	[SerializeField]
	private tk2dUIItem prestigeButton;

	[SerializeField]
	private tk2dSlicedSprite prestigeButtonSprite;

	[SerializeField]
	private tk2dTextMesh prestigeButtonLabel;

	[SerializeField]
	private GameObject shineAnimation;

	[SerializeField]
	private TweenScale prestigeButtonTween;

	[SerializeField]
	private Transform prestigeFingerTransform;

	[SerializeField]
	private GUIControl coinsBarControl;

	[SerializeField]
	private GUIControl levelsBarControl;

	/// <summary>
	/// Sprite names put on prestigeButtonSprite: the active one when progress reset is available,
	/// the inactive one otherwise.
	/// </summary>
	private const string PRESTIGE_BUTTON_ACTIVE = "btn_gold_prestige_big";

	private const string PRESTIGE_BUTTON_INACTIVE = "btn_violet_prestige_big";

	/// <summary>
	/// Localisation key for the locked label. ResetLevel is appended directly after its text.
	/// </summary>
	private const string PRESTIGE_BUTTON_LABEL_LOCKED = "ui.prestige.button.label.locked";

	private const string PRESTIGE_BUTTON_LABEL_UNLOCKED = "ui.prestige.button.label.unlocked";

	private GameScreen gameScreen;

	/// <summary>
	/// True from the start of a bounce until that bounce's 3-second scheduled callback runs.
	/// </summary>
	private bool isPrestigeButtonBouncing;

	/// <summary>
	/// Null until CachedBoostersButtons is first read, then kept for the object's lifetime.
	/// </summary>
	private Dictionary<ActionBoosterType, GUIBoosterButton> cachedBoostersButtons;

	/// <summary>
	/// One list reused on every CachedRenderers read.
	/// </summary>
	private List<Renderer> cachedRenderers = new List<Renderer>();

	public static event Action OnPrestigeButtonClick;

	/// <summary>
	/// Built once on first read and never rebuilt, so later changes to boosterButtons are not
	/// reflected. Null entries are skipped. For a duplicated type the earliest button in list order
	/// is kept: if indexes 1 and 3 share a type, index 1 wins.
	/// </summary>
	private Dictionary<ActionBoosterType, GUIBoosterButton> CachedBoostersButtons
	{
		get
		{
			if (cachedBoostersButtons == null)
			{
				// Keys are compared through ActionBoosterTypeComparer instead of the dictionary's
				// default comparer.
				cachedBoostersButtons = new Dictionary<ActionBoosterType, GUIBoosterButton>(new ActionBoosterTypeComparer());
				int i = 0;
				for (int count = boosterButtons.Count; i < count; i++)
				{
					GUIBoosterButton boosterButton = boosterButtons[i];
					// Unity's == on objects also treats destroyed buttons as null. The ContainsKey
					// check keeps Add from throwing on a duplicate type.
					if (!(boosterButton == null) && !cachedBoostersButtons.ContainsKey(boosterButton.BoosterType))
					{
						cachedBoostersButtons.Add(boosterButton.BoosterType, boosterButton);
					}
				}
			}
			return cachedBoostersButtons;
		}
	}

	/// <summary>
	/// Each read clears and refills the same shared list, so a list returned earlier is
	/// overwritten. By default GetComponentsInChildren includes this object and skips inactive
	/// children.
	/// </summary>
	private List<Renderer> CachedRenderers
	{
		get
		{
			cachedRenderers.Clear();
			GetComponentsInChildren(cachedRenderers);
			return cachedRenderers;
		}
	}

	/// <summary>
	/// Unity runs this after OnEnable, so the event handlers are already subscribed when the
	/// initial state is set.
	/// </summary>
	private void Start()
	{
		// The as cast leaves gameScreen null when the active screen is not a GameScreen. The
		// subscription-control checks test for that.
		gameScreen = SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen as GameScreen;
		bool isTutorialPassed = SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialPass("character_upgrade");
		// menuControl is shown only in the passed branch. In this class, only the
		// progress-restored handler shows it otherwise.
		if (isTutorialPassed)
		{
			reputationButton.SetButtonActive(true);
			menuControl.ShowImmediately();
			boostersButton.SetButtonActive(true);
			achievementsButton.SetButtonActive(true);
			houseButton.SetButtonActive(true);
		}
		else
		{
			reputationButton.SetButtonActive(false);
			boostersButton.SetButtonActive(false);
			achievementsButton.SetButtonActive(false);
			houseButton.SetButtonActive(false);
		}
		int j = 0;
		// Each booster button is shown or hidden to match its booster's IsOpen.
		for (int count = boosterButtons.Count; j < count; j++)
		{
			GUIBoosterButton boosterButton = boosterButtons[j];
			Booster booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBooster(boosterButton.BoosterType);
			if (booster.IsOpen)
			{
				boosterButton.Show(true);
			}
			else
			{
				boosterButton.Hide(true);
			}
		}
		// Before the tutorial is passed, UpgradeManager_OnNewContent runs now, but its own
		// tutorial check keeps the badge off. After it is passed, badges wait for the one-second
		// delay in ShowBadges.
		if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialPass("character_upgrade"))
		{
			UpgradeManager_OnNewContent();
		}
		else
		{
			StartCoroutine(ShowBadges());
		}
		houseControl.ShowImmediately();
		reputationControl.ShowImmediately();
		// When the offer is available, the control is shown only on a GameScreen whose boss
		// buttons state is not Leave. If the screen is null or in Leave, the control is left as it
		// is.
		if (SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible)
		{
			if (gameScreen != null && gameScreen.CurrentBossButtonsState != BossButtonsState.Leave)
			{
				diamondMembershipControl.ShowImmediately();
			}
		}
		else
		{
			diamondMembershipControl.HideImmediately();
		}
		HouseManager houseManager = SingletonMonoBehaviour<HouseManager>.Instance;
		// When the house button is inactive, the locked text and ResetLevel are joined. For
		// example, text "Level " and ResetLevel 30 give "Level 30". When the button is active, the
		// unlocked text is used.
		prestigeButtonLabel.text = ((!houseManager.IsHouseButtonActive) ? string.Format("{0}{1}", SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(PRESTIGE_BUTTON_LABEL_LOCKED), houseManager.ResetLevel) : SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(PRESTIGE_BUTTON_LABEL_UNLOCKED));
		shineAnimation.gameObject.SetActive(houseManager.IsProgressResetAvailable);
		prestigeButtonSprite.SetSprite((!houseManager.IsProgressResetAvailable) ? PRESTIGE_BUTTON_INACTIVE : PRESTIGE_BUTTON_ACTIVE);
		// One flag, IsProgressResetAvailable, sets the shine, the sprite, the item's enabled state
		// and, in the next call, the bounce.
		prestigeButton.enabled = houseManager.IsProgressResetAvailable;
		BouncePrestigeButton();
	}

	/// <summary>
	/// Every += here has a matching -= in OnDisable. Add any new subscription to both, or the
	/// static events keep calling a disabled or destroyed menu.
	/// </summary>
	private void OnEnable()
	{
		reputationButton.OnClick += ReputationButton_OnClick;
		houseButton.OnClick += HouseButton_OnClick;
		boostersButton.OnClick += BoostersButton_OnClick;
		achievementsButton.OnClick += AchievementsButton_OnClick;
		UpgradeManager.OnNewContent += UpgradeManager_OnNewContent;
		TutorialBase.OnTutorialFinish += TutorialBase_OnTutorialFinish;
		CharacterUpgradeTutorial.OnCharacterUpgradeTutorialStep += CharacterUpgradeTutorial_OnCharacterUpgradeTutorialStep;
		GameScreenButton.OnTouchBegan += GameScreenButton_OnTouchBegan;
		GUISlidingMenu.OnHideFinish += GUISlidingMenu_OnHideFinish;
		Achievement.OnUpgrade += Achievement_OnUpgrade;
		Achievement.OnGetReward += Achievement_OnGetReward;
		Upgrade.OnUpgrade += Upgrade_OnUpgrade;
		RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
		StatisticsManager.OnLevelStageChanged += StatisticsManager_OnLevelStageChanged;
		CharacterUpgradeTutorial.OnShowUpgradeButton += CharacterUpgradeTutorial_OnShowUpgradeButton;
		prestigeButton.OnClick += PrestigeButton_OnClick;
		GUISlidingMenu.OnCloseSlidingMenu += GUISlidingMenu_OnCloseSlidingMenu;
		HouseManager.OnProgressReset += HouseManager_OnProgressReset;
		BossRewardPopup.OnBoosterEarned += BossRewardPopup_OnBoosterEarned;
		DailyGiftScreen.OnBoosterEarned += DailyGiftScreen_OnBoosterEarned;
		BeforeBossDoubleProposalPopup.OnBoosterEarned += BeforeBossDoubleProposalPopup_OnBoosterEarned;
		HouseTutorial.OnHouseTutorialStep += HouseTutorial_OnHouseTutorialStep;
		StoreItemOfferSubscription.OnSubscriptionActive += StoreItemOfferSubscription_OnSubscriptionActive;
	}

	private void OnDisable()
	{
		reputationButton.OnClick -= ReputationButton_OnClick;
		houseButton.OnClick -= HouseButton_OnClick;
		boostersButton.OnClick -= BoostersButton_OnClick;
		achievementsButton.OnClick -= AchievementsButton_OnClick;
		UpgradeManager.OnNewContent -= UpgradeManager_OnNewContent;
		TutorialBase.OnTutorialFinish -= TutorialBase_OnTutorialFinish;
		CharacterUpgradeTutorial.OnCharacterUpgradeTutorialStep -= CharacterUpgradeTutorial_OnCharacterUpgradeTutorialStep;
		GameScreenButton.OnTouchBegan -= GameScreenButton_OnTouchBegan;
		GUISlidingMenu.OnHideFinish -= GUISlidingMenu_OnHideFinish;
		Achievement.OnUpgrade -= Achievement_OnUpgrade;
		Achievement.OnGetReward -= Achievement_OnGetReward;
		Upgrade.OnUpgrade -= Upgrade_OnUpgrade;
		RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
		StatisticsManager.OnLevelStageChanged -= StatisticsManager_OnLevelStageChanged;
		CharacterUpgradeTutorial.OnShowUpgradeButton -= CharacterUpgradeTutorial_OnShowUpgradeButton;
		prestigeButton.OnClick -= PrestigeButton_OnClick;
		GUISlidingMenu.OnCloseSlidingMenu -= GUISlidingMenu_OnCloseSlidingMenu;
		HouseManager.OnProgressReset -= HouseManager_OnProgressReset;
		BossRewardPopup.OnBoosterEarned -= BossRewardPopup_OnBoosterEarned;
		DailyGiftScreen.OnBoosterEarned -= DailyGiftScreen_OnBoosterEarned;
		BeforeBossDoubleProposalPopup.OnBoosterEarned -= BeforeBossDoubleProposalPopup_OnBoosterEarned;
		HouseTutorial.OnHouseTutorialStep -= HouseTutorial_OnHouseTutorialStep;
		StoreItemOfferSubscription.OnSubscriptionActive -= StoreItemOfferSubscription_OnSubscriptionActive;
	}

	/// <summary>
	/// Waits one real-time second, unaffected by Time.timeScale, before checking. The reputation
	/// badge needs only a new, open upgrade, with no CanBuy check as in
	/// UpgradeManager_OnNewContent. The achievements badge also needs the tutorial sequence passed.
	/// </summary>
	private IEnumerator ShowBadges()
	{
		yield return new WaitForSecondsRealtime(1f);
		List<Upgrade> upgrades = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades;
		Upgrade newUpgrade = upgrades.Find((Upgrade obj) => obj.IsNew && obj.IsOpen);
		if (newUpgrade != null)
		{
			reputationButton.ShowBadge();
		}
		List<Achievement> achievements = SingletonMonoBehaviour<AchievementManager>.Instance.Achievements;
		Achievement achievement = achievements.Find((Achievement obj) => obj.IsRewardAvailable);
		if (achievement != null && SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialSequencePass)
		{
			achievementsButton.ShowBadge();
		}
	}

	/// <summary>
	/// All four tabs are unselected first, so at most one is selected afterwards. The level and
	/// coin bars are hidden on every click and come back in GUISlidingMenu_OnHideFinish once the
	/// panel finishes hiding.
	/// </summary>
	private void ClickButton(ShowedContentType type, Action<bool> onShowStateChanged = null)
	{
		reputationButton.Unselect();
		houseButton.Unselect();
		boostersButton.Unselect();
		achievementsButton.Unselect();
		levelsBarControl.Hide();
		coinsBarControl.Hide();
		// Input is disabled with this object as the key, and the scheduler re-enables it 0.15
		// seconds later.
		GUIManager.InputDisable(this);
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			GUIManager.InputEnable(this);
		}, 0.15f);
		if (GUIGameMenu.OnMenuButtonClick != null)
		{
			GUIGameMenu.OnMenuButtonClick(type);
		}
		// This is the close branch: the panel is shown, not animating, and already on this type. A
		// second tap on the same tab during the slide animation takes the else branch and shows
		// the content again instead of closing it.
		if (slidingMenu.IsShown && !slidingMenu.IsAnimating && slidingMenu.CurrentShowedContentType == type)
		{
			slidingMenu.Hide(null);
			if (onShowStateChanged != null)
			{
				onShowStateChanged(false);
			}
			if (houseControl.IsHidden)
			{
				houseControl.Show();
			}
			if (reputationControl.IsHidden)
			{
				reputationControl.Show();
			}
			// Same conditions as in Start for bringing the subscription control back.
			if (diamondMembershipControl.IsHidden && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible && gameScreen != null && gameScreen.CurrentBossButtonsState != BossButtonsState.Leave)
			{
				diamondMembershipControl.Show();
			}
			SingletonMonoBehaviour<ProposalManager>.Instance.ShowBanner();
			SingletonMonoBehaviour<GUIScreenManager>.Instance.ShowFirstFoolishPopup(false);
		}
		else
		{
			ColorScheme colorScheme = colorSchemes.Find((ColorScheme cs) => cs.contentType == type);
			// A content type outside these four cases selects no tab but still opens the panel.
			switch (type)
			{
			case ShowedContentType.Upgrade:
				reputationButton.Select(colorScheme.buttonColor);
				break;
			case ShowedContentType.Booster:
				boostersButton.Select(colorScheme.buttonColor);
				boostersButton.HideBadge();
				break;
			case ShowedContentType.Achievements:
				achievementsButton.Select(colorScheme.buttonColor);
				break;
			case ShowedContentType.House:
				houseButton.Select(colorScheme.buttonColor);
				break;
			}
			// The flag is true only for House. Every other type also makes the current level
			// re-check its subscription cat.
			SingletonMonoBehaviour<LevelsManager>.Instance.CreateLevelHouse(type == ShowedContentType.House);
			if (type != ShowedContentType.House)
			{
				SingletonMonoBehaviour<LevelsManager>.Instance.CurrentLevel.CheckOfCreatingSubscriptionCat();
			}
			slidingMenu.ShowContent(type);
			slidingMenu.SetColorScheme(colorScheme);
			if (onShowStateChanged != null)
			{
				onShowStateChanged(true);
			}
			// House hides the banner and the house control. Every other tab shows both.
			if (type == ShowedContentType.House)
			{
				SingletonMonoBehaviour<ProposalManager>.Instance.HideBanner();
				if (houseControl.IsShown)
				{
					houseControl.Hide();
				}
			}
			else
			{
				SingletonMonoBehaviour<ProposalManager>.Instance.ShowBanner();
				if (houseControl.IsHidden)
				{
					houseControl.Show();
				}
			}
			// Upgrade and Booster hide the reputation control. Achievements and House bring it
			// back.
			if (type == ShowedContentType.Upgrade || type == ShowedContentType.Booster)
			{
				if (reputationControl.IsShown)
				{
					reputationControl.Hide();
				}
			}
			else if (reputationControl.IsHidden)
			{
				reputationControl.Show();
			}
			// When the offer is available, opening or switching to any tab hides the subscription
			// control.
			if (diamondMembershipControl.IsShown && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible)
			{
				diamondMembershipControl.Hide();
			}
		}
	}

	/// <summary>
	/// Shows every button whose booster's Type equals boosterType and marks that booster
	/// IsEarnedOnChest, without checking IsOpen. If no button matches, nothing changes.
	/// </summary>
	private void OpenBooster(ActionBoosterType boosterType)
	{
		int i = 0;
		for (int count = boosterButtons.Count; i < count; i++)
		{
			GUIBoosterButton boosterButton = boosterButtons[i];
			Booster booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBooster(boosterButton.BoosterType);
			if (booster.Type == boosterType)
			{
				boosterButton.Show(true);
				booster.IsEarnedOnChest = true;
			}
		}
	}

	private void BouncePrestigeButton()
	{
		// One bounce chain at a time: a call while one runs leaves it to go on.
		if (SingletonMonoBehaviour<HouseManager>.Instance.IsProgressResetAvailable && !isPrestigeButtonBouncing)
		{
			isPrestigeButtonBouncing = true;
			prestigeButtonTween.enabled = true;
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
			{
				isPrestigeButtonBouncing = false;
				prestigeButtonTween.SetBeginStateImmediately();
				// Calling back into this method re-checks availability, so the chain repeats every
				// 3 seconds and stops at the first tick where reset is not available.
				BouncePrestigeButton();
			}, 3f);
		}
	}

	private void ReputationButton_OnClick()
	{
		ClickButton(ShowedContentType.Upgrade);
	}

	private void HouseButton_OnClick()
	{
		ClickButton(ShowedContentType.House);
	}

	private void BoostersButton_OnClick()
	{
		ClickButton(ShowedContentType.Booster);
	}

	private void AchievementsButton_OnClick()
	{
		ClickButton(ShowedContentType.Achievements);
	}

	/// <summary>
	/// Either tutorial key activates all four tabs. menuControl is not touched here.
	/// </summary>
	private void TutorialBase_OnTutorialFinish(string key)
	{
		if (key == "character_upgrade" || key == "house")
		{
			reputationButton.SetButtonActive(true);
			boostersButton.SetButtonActive(true);
			achievementsButton.SetButtonActive(true);
			houseButton.SetButtonActive(true);
		}
	}

	/// <summary>
	/// Each step sets which tabs accept presses. Only ShowHomeButtonFinger leaves one enabled, the
	/// house tab. The other steps disable all four.
	/// </summary>
	private void HouseTutorial_OnHouseTutorialStep(HouseTutorialStep step)
	{
		switch (step)
		{
		case HouseTutorialStep.ShowHomeButtonFinger:
		{
			// The finger is registered under this key. The hide step finds it with GetFinger by
			// the same string and destroys it only after its hide completes.
			GUIFinger houseFinger = SingletonMonoBehaviour<TutorialManager>.Instance.CreateFinger("house_button_finger", houseButton.transform, default(Vector3), Quaternion.Euler(new Vector3(0f, 0f, 132f)));
			houseFinger.SetSortingLayer(SortingLayer.NameToID("GUI_Popup"), 12);
			houseFinger.PlayAnimation(GUIFinger.AnimationType.TapWithoutStrips);
			houseFinger.Show();
			reputationButton.ButtonEnabled = false;
			boostersButton.ButtonEnabled = false;
			achievementsButton.ButtonEnabled = false;
			houseButton.ButtonEnabled = true;
			break;
		}
		case HouseTutorialStep.HideHomeButtonFinger:
		{
			GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.GetFinger("house_button_finger");
			// If no finger exists under the key, the step still disables the tabs.
			if (finger != null)
			{
				finger.StopAnimation();
				finger.Hide(false, delegate
				{
					SingletonMonoBehaviour<TutorialManager>.Instance.DestroyFinger("house_button_finger");
				});
			}
			reputationButton.ButtonEnabled = false;
			boostersButton.ButtonEnabled = false;
			achievementsButton.ButtonEnabled = false;
			houseButton.ButtonEnabled = false;
			break;
		}
		case HouseTutorialStep.ShowResetFinger:
		{
			// An arrow finger anchored to prestigeFingerTransform. It is drawn on a different
			// sorting layer and order than the tab fingers.
			GUIFinger resetFinger = SingletonMonoBehaviour<TutorialManager>.Instance.CreateArrowFinger("house_reset_button_finger", prestigeFingerTransform, default(Vector3), Quaternion.identity);
			resetFinger.SetSortingLayer(SortingLayer.NameToID("GUI_Screen"), 10);
			resetFinger.PlayAnimation(GUIFinger.AnimationType.Arrow);
			resetFinger.Show();
			reputationButton.ButtonEnabled = false;
			boostersButton.ButtonEnabled = false;
			achievementsButton.ButtonEnabled = false;
			houseButton.ButtonEnabled = false;
			break;
		}
		case HouseTutorialStep.HideResetFinger:
		{
			GUIFinger resetFinger = SingletonMonoBehaviour<TutorialManager>.Instance.GetFinger("house_reset_button_finger");
			if (resetFinger != null)
			{
				resetFinger.StopAnimation();
				resetFinger.Hide(false, delegate
				{
					SingletonMonoBehaviour<TutorialManager>.Instance.DestroyFinger("house_reset_button_finger");
				});
			}
			reputationButton.ButtonEnabled = false;
			boostersButton.ButtonEnabled = false;
			achievementsButton.ButtonEnabled = false;
			houseButton.ButtonEnabled = false;
			break;
		}
		}
	}

	/// <summary>
	/// Same pattern as the house tutorial. During ShowUpgradeFinger only the reputation tab stays
	/// pressable, and HideUpgradeFinger disables all four.
	/// </summary>
	private void CharacterUpgradeTutorial_OnCharacterUpgradeTutorialStep(CharacterUpgradeStep step)
	{
		switch (step)
		{
		case CharacterUpgradeStep.ShowUpgradeFinger:
		{
			GUIFinger upgradeFinger = SingletonMonoBehaviour<TutorialManager>.Instance.CreateFinger("upgrade_button_finger", reputationButton.transform, default(Vector3), Quaternion.Euler(new Vector3(0f, 0f, 132f)));
			upgradeFinger.SetSortingLayer(SortingLayer.NameToID("GUI_Popup"), 12);
			upgradeFinger.PlayAnimation(GUIFinger.AnimationType.TapWithoutStrips);
			upgradeFinger.Show();
			reputationButton.ButtonEnabled = true;
			houseButton.ButtonEnabled = false;
			boostersButton.ButtonEnabled = false;
			achievementsButton.ButtonEnabled = false;
			break;
		}
		case CharacterUpgradeStep.HideUpgradeFinger:
		{
			GUIFinger finger = SingletonMonoBehaviour<TutorialManager>.Instance.GetFinger("upgrade_button_finger");
			if (finger != null)
			{
				finger.StopAnimation();
				finger.Hide(false, delegate
				{
					SingletonMonoBehaviour<TutorialManager>.Instance.DestroyFinger("upgrade_button_finger");
				});
			}
			reputationButton.ButtonEnabled = false;
			houseButton.ButtonEnabled = false;
			boostersButton.ButtonEnabled = false;
			achievementsButton.ButtonEnabled = false;
			break;
		}
		}
	}

	/// <summary>
	/// Shows the badge only for an upgrade that is new, open and buyable, and only after the
	/// tutorial is passed. This handler never hides the badge.
	/// </summary>
	private void UpgradeManager_OnNewContent()
	{
		List<Upgrade> upgrades = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades;
		Upgrade upgrade = upgrades.Find((Upgrade obj) => obj.IsNew && obj.IsOpen && obj.CanBuy);
		if (upgrade != null && SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialPass("character_upgrade"))
		{
			reputationButton.ShowBadge();
		}
	}

	/// <summary>
	/// A touch on a game-screen button while the panel is shown closes it and restores the
	/// controls, like ClickButton's close branch. It does not raise OnMenuButtonClick or block
	/// input.
	/// </summary>
	private void GameScreenButton_OnTouchBegan(tk2dUITouch obj)
	{
		if (slidingMenu.IsShown)
		{
			reputationButton.Unselect();
			houseButton.Unselect();
			boostersButton.Unselect();
			achievementsButton.Unselect();
			slidingMenu.Hide(null);
			if (houseControl.IsHidden)
			{
				houseControl.Show();
			}
			if (reputationControl.IsHidden)
			{
				reputationControl.Show();
			}
			if (diamondMembershipControl.IsHidden && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible && gameScreen != null && gameScreen.CurrentBossButtonsState != BossButtonsState.Leave)
			{
				diamondMembershipControl.Show();
			}
			SingletonMonoBehaviour<ProposalManager>.Instance.ShowBanner();
			SingletonMonoBehaviour<GUIScreenManager>.Instance.ShowFirstFoolishPopup(false);
		}
	}

	/// <summary>
	/// A static event, so any GUISlidingMenu finishing its hide lands here without the menu
	/// argument being checked. Here the level and coin bars hidden in ClickButton reappear.
	/// </summary>
	private void GUISlidingMenu_OnHideFinish(GUISlidingMenu menu)
	{
		reputationButton.Unselect();
		houseButton.Unselect();
		boostersButton.Unselect();
		achievementsButton.Unselect();
		levelsBarControl.Show();
		coinsBarControl.Show();
	}

	/// <summary>
	/// The badge is hidden only once no achievement still has a reward available.
	/// </summary>
	private void Achievement_OnGetReward(string key)
	{
		List<Achievement> achievements = SingletonMonoBehaviour<AchievementManager>.Instance.Achievements;
		Achievement achievement = achievements.Find((Achievement obj) => obj.IsRewardAvailable);
		if (achievement == null)
		{
			achievementsButton.HideBadge();
		}
	}

	/// <summary>
	/// Any achievement level-up shows the badge once the tutorial sequence is passed, whether or
	/// not a reward is available.
	/// </summary>
	private void Achievement_OnUpgrade(string key, int level)
	{
		if (SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialSequencePass)
		{
			achievementsButton.ShowBadge();
		}
	}

	/// <summary>
	/// The badge is hidden only once no upgrade is both new and open.
	/// </summary>
	private void Upgrade_OnUpgrade(string key, bool isStepChanged)
	{
		List<Upgrade> upgrades = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades;
		Upgrade upgrade = upgrades.Find((Upgrade obj) => obj.IsNew && obj.IsOpen);
		if (upgrade == null)
		{
			reputationButton.HideBadge();
		}
	}

	/// <summary>
	/// Repeats Start's activation for the passed case but never deactivates tabs. Booster buttons
	/// are resynced both ways.
	/// </summary>
	private void RestoreProgressPopup_OnProgressRestored()
	{
		bool isTutorialPassed = SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialPass("character_upgrade");
		if (isTutorialPassed)
		{
			menuControl.ShowImmediately();
			reputationButton.SetButtonActive(true);
			houseButton.SetButtonActive(true);
			boostersButton.SetButtonActive(true);
			achievementsButton.SetButtonActive(true);
		}
		int i = 0;
		for (int count = boosterButtons.Count; i < count; i++)
		{
			GUIBoosterButton boosterButton = boosterButtons[i];
			Booster booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBooster(boosterButton.BoosterType);
			if (booster.IsOpen)
			{
				boosterButton.Show(true);
			}
			else
			{
				boosterButton.Hide(true);
			}
		}
	}

	/// <summary>
	/// Booster buttons here are only shown, never hidden. The house tab is activated on every stage
	/// change, and the prestige button is refreshed as in Start.
	/// </summary>
	private void StatisticsManager_OnLevelStageChanged(int level)
	{
		int i = 0;
		for (int count = boosterButtons.Count; i < count; i++)
		{
			GUIBoosterButton boosterButton = boosterButtons[i];
			Booster booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBooster(boosterButton.BoosterType);
			if (booster.IsOpen)
			{
				boosterButton.Show();
			}
		}
		houseButton.SetButtonActive(true);
		HouseManager houseManager = SingletonMonoBehaviour<HouseManager>.Instance;
		prestigeButtonLabel.text = ((!houseManager.IsHouseButtonActive) ? string.Format("{0}{1}", SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(PRESTIGE_BUTTON_LABEL_LOCKED), houseManager.ResetLevel) : SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(PRESTIGE_BUTTON_LABEL_UNLOCKED));
		shineAnimation.gameObject.SetActive(houseManager.IsProgressResetAvailable);
		prestigeButtonSprite.SetSprite((!houseManager.IsProgressResetAvailable) ? PRESTIGE_BUTTON_INACTIVE : PRESTIGE_BUTTON_ACTIVE);
		prestigeButton.enabled = houseManager.IsProgressResetAvailable;
		BouncePrestigeButton();
		// Unlike Start, this skips the gameScreen and Leave checks and instead holds the control
		// back while the panel shows House.
		if (SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible && diamondMembershipControl.IsHidden && slidingMenu.CurrentShowedContentType != ShowedContentType.House)
		{
			diamondMembershipControl.Show();
		}
		else if (!SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible && diamondMembershipControl.IsShown)
		{
			diamondMembershipControl.Hide();
		}
	}

	private void CharacterUpgradeTutorial_OnShowUpgradeButton()
	{
		reputationButton.SetButtonActive(true);
	}

	/// <summary>
	/// The prestige popup always opens. The static event is raised only while the house tutorial
	/// sequence is not passed.
	/// </summary>
	private void PrestigeButton_OnClick()
	{
		SingletonMonoBehaviour<GUIPopupManager>.Instance.ShowPopup(PopupType.Prestige);
		if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsHouseTutorialSequencePass && GUIGameMenu.OnPrestigeButtonClick != null)
		{
			GUIGameMenu.OnPrestigeButtonClick();
		}
	}

	/// <summary>
	/// After the panel is closed, the house and reputation controls come back if hidden, and the
	/// banner is shown.
	/// </summary>
	private void GUISlidingMenu_OnCloseSlidingMenu()
	{
		if (houseControl.IsHidden)
		{
			houseControl.Show();
		}
		if (reputationControl.IsHidden)
		{
			reputationControl.Show();
		}
		// This path shows the subscription control only when the boss buttons state is not Leave
		// and the current level is not a boss-dancers level.
		if (diamondMembershipControl.IsHidden && SingletonMonoBehaviour<ProposalManager>.Instance.IsDiamondSubscribeButtonAvalaible && gameScreen != null && gameScreen.CurrentBossButtonsState != BossButtonsState.Leave && !SingletonMonoBehaviour<LevelsManager>.Instance.CurrentLevel.IsBossDancers)
		{
			diamondMembershipControl.Show();
		}
		SingletonMonoBehaviour<ProposalManager>.Instance.ShowBanner();
		SingletonMonoBehaviour<GUIScreenManager>.Instance.ShowFirstFoolishPopup(false);
	}

	private void HouseManager_OnProgressReset()
	{
		reputationButton.HideBadge();
	}

	/// <summary>
	/// All three booster-earned sources share OpenBooster.
	/// </summary>
	private void BossRewardPopup_OnBoosterEarned(ActionBoosterType boosterType)
	{
		OpenBooster(boosterType);
	}

	private void DailyGiftScreen_OnBoosterEarned(ActionBoosterType boosterType)
	{
		OpenBooster(boosterType);
	}

	private void BeforeBossDoubleProposalPopup_OnBoosterEarned(ActionBoosterType boosterType)
	{
		OpenBooster(boosterType);
	}

	private void StoreItemOfferSubscription_OnSubscriptionActive()
	{
		// The method below runs half a second after the subscription becomes active.
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			FixAndroidSubscription();
		}, 0.5f);
	}

	/// <summary>
	/// Hides the subscription control at once, has the current level re-check its subscription cat,
	/// and hides the advertising banner. It then notifies the GameScreen found by a scene search,
	/// not the cached gameScreen.
	/// </summary>
	private void FixAndroidSubscription()
	{
		diamondMembershipControl.HideImmediately();
		SingletonMonoBehaviour<LevelsManager>.Instance.CurrentLevel.CheckOfCreatingSubscriptionCat();
		SingletonMonoBehaviour<AdvertisingManager>.Instance.HideBanner();
		UnityEngine.Object.FindObjectOfType<GameScreen>().AndroidSubscriptionBuyed();
	}
}
