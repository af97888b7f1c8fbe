using System;
using UnityEngine;

/// <summary>
/// The first tutorial: the game waits, paused, under the cat's greeting and the "tap to start"
/// announcer until the player taps the cat. The game stays paused for the tap tutorial, which
/// resumes it when it is passed.
/// </summary>
public class CatFirstTutorial : TutorialBase
{
    public static Action OnShowAnnouncer;
    public static Action OnHideAnnouncer;

    private GUITutorialCat tutorialCat;

    protected override void Awake()
    {
        base.Awake();
        GUITutorialCat.OnScreenButtonClick += GUITutorialCat_OnScreenButtonClick;
    }

    protected override void OnDestroy()
    {
        GUITutorialCat.OnScreenButtonClick -= GUITutorialCat_OnScreenButtonClick;
        base.OnDestroy();
    }

    public override void StartTutorial()
    {
        base.StartTutorial();
        isTutorialStarted = true;
        GameManager gameManager = SingletonMonoBehaviour<GameManager>.Instance;
        gameManager.PauseGame(true, gameManager);
        FireTutorialStart();
        if (OnShowAnnouncer != null)
        {
            OnShowAnnouncer();
        }
        GUIManager.ShowPopup(PopupType.Cat, null, (popup) =>
        {
            tutorialCat = popup as GUITutorialCat;
            if (tutorialCat != null)
            {
                tutorialCat.Initialize(TutorialCatType.First);
            }
        });
    }

    private void GUITutorialCat_OnScreenButtonClick(GUITutorialCat cat)
    {
        if (isTutorialStarted && cat == tutorialCat)
        {
            tutorialCat.Hide();
            if (OnHideAnnouncer != null)
            {
                OnHideAnnouncer();
            }
            IsTutorialPass = true;
            FinishTutorial();
        }
    }
}
