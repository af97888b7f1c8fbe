/*
 * Shows a finger hint when started. On the first coins received through Level.OnCoinsReceived it
 * hides the hint and blocks input, then after 1.5 seconds of real time unpauses the game, restores
 * input and finishes. Taps and the character-disappear event reach empty handlers, so only the
 * coin reward advances it.
 */
using System;
using System.Collections;
using UnityEngine;

public class TapTutorial : TutorialBase
{
    public static Action OnShowFinger;
    public static Action OnHideFinger;

    [SerializeField] private float startDelay = 1f;
    [SerializeField] private int tapCount = 5;
    [SerializeField] private float cooldownTimeSec = 10f;

    private int curTapCount;
    private float timer;
    private bool isFingerShown;

    protected override void Awake()
    {
        base.Awake();
        Level.OnCharacterBeganDisappear += Level_OnCharacterBeganDisappear;
        Level.OnCoinsReceived += Level_OnCoinsReceived;
        TouchHandler.OnTap += TouchHandler_OnTap;
    }

    protected override void OnDestroy()
    {
        Level.OnCharacterBeganDisappear -= Level_OnCharacterBeganDisappear;
        Level.OnCoinsReceived -= Level_OnCoinsReceived;
        TouchHandler.OnTap -= TouchHandler_OnTap;
        base.OnDestroy();
    }

    protected override void Update()
    {       
    }

    public override void StartTutorial()
    {
        base.StartTutorial();
        // Set here as well as after the wait, so a coin reward arriving before the coroutine
        // resumes still completes the tutorial.
        isTutorialStarted = true;
        StartCoroutine(StartTutorialAfterDelay(0));
    }

    public override void FinishTutorial()
    {
        base.FinishTutorial();
    }

    IEnumerator StartTutorialAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        timer = cooldownTimeSec;
        isTutorialStarted = true;
        isFingerShown = true;
        FireTutorialStart();
        if (OnShowFinger != null)
        {
            OnShowFinger();
        }
    }

    IEnumerator PlayNextStepAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        // The GameManager instance is passed as the requester of the unpause, and input is
        // restored with this, matching the InputDisable(this) in Level_OnCoinsReceived.
        SingletonMonoBehaviour<GameManager>.Instance.PauseGame(false, SingletonMonoBehaviour<GameManager>.Instance);
        GUIManager.InputEnable(this);
        FinishTutorial();
    }

    void Level_OnCharacterBeganDisappear(bool arg1, LevelState arg2)
    {

    }

    void TouchHandler_OnTap(Vector2 obj, float f, bool b)
    {

    }

    private void Level_OnCoinsReceived(Vector3 arg1, float arg2)
    {
        if (isTutorialStarted && !IsTutorialPass)
        {
            IsTutorialPass = true;
            if (OnHideFinger != null)
            {
                OnHideFinger();
            }
            // Input stays blocked through the 1.5 second wait, which uses real time so it ends
            // even while the game is paused.
            GUIManager.InputDisable(this);
            StartCoroutine(PlayNextStepAfterDelay(1.5f));
        }
    }
}
