/*
 * Leads the player through the house and reset flow in three stages, each raising a finger step on
 * OnHouseTutorialStep and showing a cat popup. The first stage points at the home button, the
 * second at the reset button once the house menu opens, and the third at a house upgrade once
 * reset is confirmed in the prestige popup. Buying the first house upgrade hides the last finger,
 * finishes the tutorial and removes the screen fade switched on at start. Each stage coroutine
 * blocks input while it sets up, and stores its cat in tutorialCat1, tutorialCat2 or tutorialCat3
 * so the handler that ends the stage can hide it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HouseTutorial : TutorialBase
{
    public static event Action<HouseTutorialStep> OnHouseTutorialStep;

    private GUITutorialCat tutorialCat1;
    private GUITutorialCat tutorialCat2;
    private GUITutorialCat tutorialCat3;

    public override void StartTutorial()
    {
        base.StartTutorial();
        // The fade is turned on here and off in GUIUpgradeCell_OnFirstUpgradeBought, both times
        // with this instance as the requester and a value of 0.5.
        SingletonMonoBehaviour<CameraController>.Instance.ChangeFade(true, .5f, this);
        StartCoroutine(StartTutorialAfterDelay(0));
    }

    protected override void Awake()
    {
        // Static events keep this instance subscribed until OnDestroy removes the same handlers.
        GUIGameMenu.OnMenuButtonClick += GUIGameMenu_OnMenuButtonClick;
        GUIHouseUpgradeCell.OnFirstUpgradeBought += GUIUpgradeCell_OnFirstUpgradeBought;
        GUIGameMenu.OnPrestigeButtonClick += GUIGameMenu_OnPrestigeButtonClick;
        PrestigePopup.OnResetButtonClick += PrestigePopup_OnResetButtonClick;
        base.Awake();
    }

    protected override void OnDestroy()
    {
        GUIGameMenu.OnMenuButtonClick -= GUIGameMenu_OnMenuButtonClick;
        GUIHouseUpgradeCell.OnFirstUpgradeBought -= GUIUpgradeCell_OnFirstUpgradeBought;
        GUIGameMenu.OnPrestigeButtonClick -= GUIGameMenu_OnPrestigeButtonClick;
        PrestigePopup.OnResetButtonClick -= PrestigePopup_OnResetButtonClick;
        base.OnDestroy();
    }

    /// <summary>
    /// Input is disabled before the wait and re-enabled inside the popup callback, or at once when
    /// the active screen is not the game screen and no popup is shown.
    /// </summary>
    IEnumerator StartTutorialAfterDelay(float delay)
    {
        GUIManager.InputDisable(this);
        yield return new WaitForSeconds(delay);
        // Set only after the wait, so menu and prestige clicks before then are ignored by every
        // handler below.
        isTutorialStarted = true;
        FireTutorialStart();
        // The finger appears even when no cat popup is shown.
        StartCoroutine(ShowFingerAfterDelay(0));
        var screen = SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen as GameScreen;
        if (screen != null)
        {
            GUIManager.ShowPopup(PopupType.Cat, null, (popup) =>
            {
                tutorialCat1 = (popup as GUITutorialCat);
                if (tutorialCat1 != null)
                {
                    tutorialCat1.Initialize(TutorialCatType.Eighth);
                }
                GUIManager.InputEnable(this);
            });
        }
        else
        {
            GUIManager.InputEnable(this);
        }
    }

    private IEnumerator ShowFingerAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (OnHouseTutorialStep != null)
        {
            OnHouseTutorialStep(HouseTutorialStep.ShowHomeButtonFinger);
        }
    }

    /// <summary>
    /// Second stage, started from the house menu click; it handles input the same way as the first
    /// stage and uses the Ninth cat and the reset finger.
    /// </summary>
    IEnumerator StartResetTutorialAfterDelay(float delay)
    {
        GUIManager.InputDisable(this);
        yield return new WaitForSeconds(delay);
        StartCoroutine(ShowResetFingerAfterDelay(0));
        var screen = SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen as GameScreen;
        if (screen != null)
        {
            GUIManager.ShowPopup(PopupType.Cat, null, (popup) =>
            {
                tutorialCat2 = (popup as GUITutorialCat);
                if (tutorialCat2 != null)
                {
                    tutorialCat2.Initialize(TutorialCatType.Ninth);
                }
                GUIManager.InputEnable(this);
            });
        }
        else
        {
            GUIManager.InputEnable(this);
        }
    }

    private IEnumerator ShowResetFingerAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (OnHouseTutorialStep != null)
        {
            OnHouseTutorialStep(HouseTutorialStep.ShowResetFinger);
        }
    }

    /// <summary>
    /// Third stage, started once the reset is confirmed; it points at a house upgrade with the
    /// Tenth cat.
    /// </summary>
    IEnumerator StartUpgradeTutorialAfterDelay(float delay)
    {
        GUIManager.InputDisable(this);
        yield return new WaitForSeconds(delay);
        StartCoroutine(ShowUpgradeFingerAfterDelay(0));
        var screen = SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen as GameScreen;
        if (screen != null)
        {
            GUIManager.ShowPopup(PopupType.Cat, null, (popup) =>
            {
                tutorialCat3 = (popup as GUITutorialCat);
                if (tutorialCat3 != null)
                {
                    tutorialCat3.Initialize(TutorialCatType.Tenth);
                }
                GUIManager.InputEnable(this);
            });
        }
        else
        {
            GUIManager.InputEnable(this);
        }
    }

    private IEnumerator ShowUpgradeFingerAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (OnHouseTutorialStep != null)
        {
            OnHouseTutorialStep(HouseTutorialStep.ShowUpgradeFinger);
        }
    }

    /// <summary>
    /// Each House click while started starts the reset stage again, showing another cat and
    /// replacing tutorialCat2.
    /// </summary>
    private void GUIGameMenu_OnMenuButtonClick(ShowedContentType type)
    {
        if (isTutorialStarted)
        {
            if (type == ShowedContentType.House)
            {
                if (OnHouseTutorialStep != null)
                {
                    OnHouseTutorialStep(HouseTutorialStep.HideHomeButtonFinger);
                }
                if (tutorialCat1 != null)
                {
                    tutorialCat1.Hide();
                }
                StartCoroutine(StartResetTutorialAfterDelay(0));
            }
        }
    }

    /// <summary>
    /// Hides the reset finger and second cat only when OnHouseTutorialStep has a subscriber, and
    /// starts nothing; the next stage waits for the reset button in the prestige popup.
    /// </summary>
    private void GUIGameMenu_OnPrestigeButtonClick()
    {
        if (isTutorialStarted)
        {
            if (OnHouseTutorialStep != null)
            {
                OnHouseTutorialStep(HouseTutorialStep.HideResetFinger);
                if (tutorialCat2 != null)
                {
                    tutorialCat2.Hide();
                }
            }
        }
    }

    void GUIUpgradeCell_OnFirstUpgradeBought()
    {
        if (isTutorialStarted)
        {
            if (OnHouseTutorialStep != null)
            {
                OnHouseTutorialStep(HouseTutorialStep.HideUpgradeFinger);
                if (tutorialCat3 != null)
                {
                    tutorialCat3.Hide();
                }
                // FinishTutorial runs before the fade is removed, and for the key "house" it also
                // sends the finish analytics.
                FinishTutorial();
                SingletonMonoBehaviour<CameraController>.Instance.ChangeFade(false, .5f, this);
            }
        }
    }

    void PrestigePopup_OnResetButtonClick()
    {
        if (isTutorialStarted)
        {
            StartCoroutine(StartUpgradeTutorialAfterDelay(0));
            // The pass is recorded here, when reset is confirmed, so the tutorial counts as passed
            // before the house upgrade step is done.
            IsTutorialPass = true;
        }
    }
}
