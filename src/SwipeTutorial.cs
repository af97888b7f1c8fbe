/*
 * Shows a finger hint as soon as it starts and finishes 1.5 seconds of real time after the first
 * coins arrive through Level.OnCoinsReceived. Swipes and the character-disappear event reach empty
 * handlers and Update is overridden empty, so only the coin reward advances it.
 */
using System;
using System.Collections;
using UnityEngine;

public class SwipeTutorial : TutorialBase
{
    /// <summary>
    /// These are public static fields rather than events, so assigning with = from anywhere
    /// replaces every other subscriber.
    /// </summary>
    public static Action OnShowFinger;
    public static Action OnHideFinger;

    [SerializeField] private float startDelay = 1f;
    [SerializeField] private int swipeCount = 5;
    [SerializeField] private float cooldownTimeSec = 10f;

    private int curSwipeCount;
    private float timer;
    private bool isFingerShown;

    protected override void Awake()
    {
        base.Awake();
        TouchHandler.OnSwipe += TouchHandler_OnSwipe;
        Level.OnCharacterBeganDisappear += Level_OnCharacterBeganDisappear;
        Level.OnCoinsReceived += Level_OnCoinsReceived;
    }

    protected override void OnDestroy()
    {
        TouchHandler.OnSwipe -= TouchHandler_OnSwipe;
        Level.OnCharacterBeganDisappear -= Level_OnCharacterBeganDisappear;
        Level.OnCoinsReceived -= Level_OnCoinsReceived;
        base.OnDestroy();
    }

    protected override void Update()
    {        
    }

    public override void StartTutorial()
    {
        base.StartTutorial();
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
        FireTutorialStart();
        isFingerShown = true;
        isTutorialStarted = true;
        if (OnShowFinger != null)
        {
            OnShowFinger();
        }
    }

    void TouchHandler_OnSwipe(Vector2 obj, float f, bool b)
    {
    }

    void Level_OnCharacterBeganDisappear(bool arg1, LevelState arg2)
    {
    }

    IEnumerator PlayNextStepAfterDelay(float delay)
    {
        // A real-time wait, so the finish still happens while timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);
        FinishTutorial();
    }

    private void Level_OnCoinsReceived(Vector3 arg1, float arg2)
    {
        if (isTutorialStarted && !IsTutorialPass)
        {
            // Set at once so that further coin rewards during the 1.5 second wait do not schedule
            // another finish; the pass is also recorded before FinishTutorial runs.
            IsTutorialPass = true;
            if (OnHideFinger != null)
            {
                OnHideFinger();
            }
            StartCoroutine(PlayNextStepAfterDelay(1.5f));
        }
    }
}
