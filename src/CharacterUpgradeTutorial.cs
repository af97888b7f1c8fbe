/*
 * Guides the player to buy an upgrade in two steps. Once started, it looks for an upgrade that is
 * new, open and buyable. If one exists, it blocks input, raises ShowUpgradeFinger and
 * OnShowUpgradeButton, restores input and, on the game screen, shows a cat popup; if none exists
 * yet, a later UpgradeManager.OnNewContent repeats the same check. Opening the upgrade menu hides
 * that finger and cat, and once the sliding menu finishes showing upgrades a money finger and a
 * second cat appear. The first upgrade bought hides them, records the pass and finishes the
 * tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterUpgradeTutorial : TutorialBase
{
    public static event Action OnShowUpgradeButton;
    public static event Action<CharacterUpgradeStep> OnCharacterUpgradeTutorialStep;

    [SerializeField] private float startDelay = 1f;
    [SerializeField] private float fingerDelay = 1f;

    private GUITutorialCat tutorialCat1;
    private GUITutorialCat tutorialCat2;
    /// <summary>
    /// Set when the first step runs, so StartTutorialAfterDelay and UpgradeManager_OnNewContent
    /// between them show it at most once per instance; nothing here clears it.
    /// </summary>
    private bool isNewUpgrade;

    protected override void Awake()
    {
        base.Awake();
        // These are static events, so they keep this instance reachable and calling back until
        // OnDestroy removes each handler; any subscription added here needs its removal there.
        GUITutorialCat.OnScreenButtonClick += GUITutorialCat_OnScreenButtonClick;
        UpgradeManager.OnNewContent += UpgradeManager_OnNewContent;
        GUIGameMenu.OnMenuButtonClick += GUIGameMenu_OnMenuButtonClick;
        GUISlidingMenu.OnShowFinish += GUISlidingMenu_OnShowFinish;
        GUIUpgradeCell.OnFirstUpgradeBought += GUIUpgradeCell_OnFirstUpgradeBought;
    }

    protected override void OnDestroy()
    {
        GUITutorialCat.OnScreenButtonClick -= GUITutorialCat_OnScreenButtonClick;
        UpgradeManager.OnNewContent -= UpgradeManager_OnNewContent;
        GUIGameMenu.OnMenuButtonClick -= GUIGameMenu_OnMenuButtonClick;
        GUISlidingMenu.OnShowFinish -= GUISlidingMenu_OnShowFinish;
        GUIUpgradeCell.OnFirstUpgradeBought -= GUIUpgradeCell_OnFirstUpgradeBought;
        base.OnDestroy();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void StartTutorial()
    {
        base.StartTutorial();
        // The step runs after the coroutine resumes from its wait, not inside this call, even with
        // a delay of 0.
        StartCoroutine(StartTutorialAfterDelay(0));
    }

    public override void SkipTutorial()
    {
        base.SkipTutorial();
    }

    public override void FinishTutorial()
    {
        base.FinishTutorial();
    }

    /// <summary>
    /// A real-time wait, so a timeScale of 0 does not keep input disabled.
    /// </summary>
    IEnumerator EnableInputAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        GUIManager.InputEnable(this);
    }

    IEnumerator StartTutorialAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isTutorialStarted = true;
        if (isTutorialStarted && !isNewUpgrade)
        {
            // Takes the first upgrade matching all three flags; when none does, the tutorial stays
            // started and waits for OnNewContent.
            var newUpgrade = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades.Find(obj => (obj.IsNew && obj.IsOpen && obj.CanBuy));
            if (newUpgrade != null)
            {
                isNewUpgrade = true;
                // Input is disabled before the finger coroutine starts, and that coroutine
                // re-enables it only after raising its events.
                GUIManager.InputDisable(this);
                StartCoroutine(ShowFingerAfterDelay(0));
                FireTutorialStart();
                // Without a GameScreen active the finger still shows but no cat does, so
                // tutorialCat1 stays null and the later Hide is skipped.
                var screen = SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen as GameScreen;
                if (screen != null)
                {
                    GUIManager.ShowPopup(PopupType.Cat, null, (popup) =>
                    {
                        tutorialCat1 = (popup as GUITutorialCat);
                        if (tutorialCat1 != null)
                        {
                            tutorialCat1.Initialize(TutorialCatType.Second);
                        }
                    });
                }
            }
        }
    }

    private IEnumerator ShowFingerAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        // Checking for subscribers first avoids invoking a null delegate, which would throw.
        if (OnCharacterUpgradeTutorialStep != null)
        {
            OnCharacterUpgradeTutorialStep(CharacterUpgradeStep.ShowUpgradeFinger);
        }
        if (OnShowUpgradeButton != null)
        {
            OnShowUpgradeButton();
        }
        StartCoroutine(EnableInputAfterDelay(0));
    }

    /// <summary>
    /// Only the upgrade menu type counts; this hides the first finger and cat but does not start
    /// the next step, which waits for the sliding menu to finish.
    /// </summary>
    private void GUIGameMenu_OnMenuButtonClick(ShowedContentType type)
    {
        if (isTutorialStarted)
        {
            if (type == ShowedContentType.Upgrade)
            {
                if (OnCharacterUpgradeTutorialStep != null)
                {
                    OnCharacterUpgradeTutorialStep(CharacterUpgradeStep.HideUpgradeFinger);
                }
                if (tutorialCat1 != null)
                {
                    tutorialCat1.Hide();
                }
            }
        }
    }

    private void UpgradeManager_OnNewContent()
    {
        if (isTutorialStarted && !isNewUpgrade)
        {
            // Same steps as StartTutorialAfterDelay, for an upgrade that becomes available after
            // the tutorial has started.
            var newUpgrade = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades.Find(obj => (obj.IsNew && obj.IsOpen && obj.CanBuy));
            if (newUpgrade != null)
            {
                isNewUpgrade = true;
                GUIManager.InputDisable(this);
                StartCoroutine(ShowFingerAfterDelay(0));
                FireTutorialStart();
                var screen = SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen as GameScreen;
                if (screen != null)
                {
                    GUIManager.ShowPopup(PopupType.Cat, null, (popup) =>
                    {
                        tutorialCat1 = (popup as GUITutorialCat);
                        if (tutorialCat1 != null)
                        {
                            tutorialCat1.Initialize(TutorialCatType.Second);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Runs every time the upgrade menu finishes sliding in while started, so reopening it shows
    /// the money finger and a new cat again, replacing tutorialCat2.
    /// </summary>
    private void GUISlidingMenu_OnShowFinish(GUISlidingMenu arg1, ShowedContentType type)
    {
        if (isTutorialStarted)
        {
            if (type == ShowedContentType.Upgrade)
            {
                GUIManager.InputDisable(this);
                StartCoroutine(ShowButtonFingerAfterDelay(0));
                // Unlike the first step, this popup is shown without checking the active screen.
                GUIManager.ShowPopup(PopupType.Cat, null, (popup) =>
                {
                    tutorialCat2 = (popup as GUITutorialCat);
                    if (tutorialCat2 != null)
                    {
                        tutorialCat2.Initialize(TutorialCatType.Third);
                    }
                });
            }
        }
    }

    IEnumerator ShowButtonFingerAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (OnCharacterUpgradeTutorialStep != null)
        {
            OnCharacterUpgradeTutorialStep(CharacterUpgradeStep.ShowMoneyFinger);
        }
        StartCoroutine(EnableInputAfterDelay(0));
    }

    /// <summary>
    /// Everything here, including the pass and the finish, runs only when
    /// OnCharacterUpgradeTutorialStep has a subscriber.
    /// </summary>
    void GUIUpgradeCell_OnFirstUpgradeBought()
    {
        if (isTutorialStarted)
        {
            if (OnCharacterUpgradeTutorialStep != null)
            {
                OnCharacterUpgradeTutorialStep(CharacterUpgradeStep.HideMoneyFinger);
                if (tutorialCat2 != null)
                {
                    tutorialCat2.Hide();
                }
                // Recorded before FinishTutorial, so TutorialManager already holds the pass when
                // the finish event goes out.
                IsTutorialPass = true;
                FinishTutorial();
            }
        }
    }

    /// <summary>
    /// Cat screen taps arrive here but do not change any step.
    /// </summary>
    void GUITutorialCat_OnScreenButtonClick(GUITutorialCat cat)
    {
    }
}
