using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Turns the play field's touches (GameScreenButton) into hits: a short touch is a tap, a finger
/// moved far enough is a swipe (a hit for each swipeStepDistance of travel), a finger kept down is a
/// hold that hits holdTapsPerSecond times a second, or at the money gun's rate while the autotap
/// booster runs. Each hit carries its damage and whether it is critical. The play field takes no
/// touches while a fade blocks it.
/// </summary>
public class TouchHandler : MonoBehaviour
{
    public static event Action<Vector2, float, bool> OnTap;
    public static event Action<Vector2, float, bool> OnSwipe;
    public static event Action<Vector2, float, bool> OnHoldTap;

    [SerializeField] private float swipeStepDistance = 60f;
    [SerializeField] private float holdDelay = 0.4f;
    [SerializeField] private float holdTapsPerSecond = 3f;

    private bool isTouching;
    private bool isSwiped;
    private bool isAutotapActive;
    private Vector2 position;
    private float swipeDistance;
    private float touchTime;
    private float holdTime;

    /// <summary>
    /// A hit's damage before a critical: the bills thrown (their count times their denomination)
    /// and the rapper's clothes; the increased damage booster multiplies it while it runs.
    /// </summary>
    public static float Damage
    {
        get
        {
            List<Upgrade> upgrades = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades;
            float damage = upgrades.Find(obj => obj.UpgradeKey == UpgradeKeys.MONEY_COUNT).MoneyCount
                * upgrades.Find(obj => obj.UpgradeKey == UpgradeKeys.DENOMINATION).MoneyDenomination;
            for (int i = 0; i < upgrades.Count; i++)
            {
                damage += upgrades[i].UpgradeCoins;
            }
            BoosterManager boosters = SingletonMonoBehaviour<BoosterManager>.Instance;
            return boosters.IsIncreasedDamageActive ? damage * boosters.BoosterGoldenBucks.IncreasedDamageMultiplier : damage;
        }
    }

    private void OnEnable()
    {
        GameScreenButton.OnTouchBegan += GameScreenButton_OnTouchBegan;
        GameScreenButton.OnTouchMoved += GameScreenButton_OnTouchMoved;
        GameScreenButton.OnTouchEnded += GameScreenButton_OnTouchEnded;
        BoosterChecker.OnBoosterStart += BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish += BoosterChecker_OnBoosterFinish;
    }

    private void OnDisable()
    {
        GameScreenButton.OnTouchBegan -= GameScreenButton_OnTouchBegan;
        GameScreenButton.OnTouchMoved -= GameScreenButton_OnTouchMoved;
        GameScreenButton.OnTouchEnded -= GameScreenButton_OnTouchEnded;
        BoosterChecker.OnBoosterStart -= BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish -= BoosterChecker_OnBoosterFinish;
    }

    /// <summary>
    /// A finger kept down past holdDelay (and not swiping) hits at the hold rate, in real time.
    /// </summary>
    private void Update()
    {
        if (!isTouching || isSwiped)
        {
            return;
        }
        touchTime += Time.unscaledDeltaTime;
        if (touchTime < holdDelay)
        {
            return;
        }
        holdTime += Time.unscaledDeltaTime;
        float interval = 1f / (isAutotapActive ? SingletonMonoBehaviour<BoosterManager>.Instance.BoosterMoneyGun.TouchesPerSecond : holdTapsPerSecond);
        while (holdTime >= interval)
        {
            holdTime -= interval;
            Hit(OnHoldTap);
        }
    }

    private void Hit(Action<Vector2, float, bool> hitEvent)
    {
        float damage = Damage;
        BoosterDamageX2 critical = SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage;
        bool isCritical = Random.value < critical.CurrentCritChance;
        if (isCritical)
        {
            damage *= Random.Range(critical.MinGoldenBucksDamageMultiplier, critical.MaxGoldenBucksDamageMultiplier);
        }
        if (hitEvent != null)
        {
            hitEvent(position, damage, isCritical);
        }
    }

    private void GameScreenButton_OnTouchBegan(tk2dUITouch touch)
    {
        isTouching = !SingletonMonoBehaviour<CameraController>.Instance.IsTouchBlocked;
        isSwiped = false;
        position = touch.position;
        swipeDistance = touchTime = holdTime = 0f;
    }

    private void GameScreenButton_OnTouchMoved(tk2dUITouch touch)
    {
        if (isTouching)
        {
            swipeDistance += Vector2.Distance(position, touch.position);
            position = touch.position;
            if (swipeDistance >= swipeStepDistance)
            {
                swipeDistance = 0f;
                isSwiped = true;
                Hit(OnSwipe);
            }
        }
    }

    /// <summary>
    /// A touch that neither swiped nor was held is a tap where it left the screen.
    /// </summary>
    private void GameScreenButton_OnTouchEnded(tk2dUITouch touch)
    {
        if (isTouching && !isSwiped && touchTime < holdDelay)
        {
            position = touch.position;
            Hit(OnTap);
        }
        isTouching = false;
    }

    private void BoosterChecker_OnBoosterStart(ActionBoosterType type)
    {
        if (type == ActionBoosterType.Autotap)
        {
            isAutotapActive = true;
        }
    }

    private void BoosterChecker_OnBoosterFinish(ActionBoosterType type)
    {
        if (type == ActionBoosterType.Autotap)
        {
            isAutotapActive = false;
        }
    }
}
