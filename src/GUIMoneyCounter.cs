using System;
using UnityEngine;

/// <summary>
/// The rage meter beside the money thrown: every hit fills it, it drains by itself, and its level
/// (RageType, by the thresholds) is reported when it changes. The counter shows the last hit's
/// money; the bar, its stick and the cash icon turn golden while the golden bucks booster runs.
/// </summary>
public class GUIMoneyCounter : GUICounter
{
    public static event Action<RageType> OnRageChange;

    [SerializeField] private tk2dProgressBar rageBar;
    [SerializeField] private tk2dBaseSprite rageBarSprite;
    [SerializeField] private tk2dBaseSprite rageStickSprite;
    [SerializeField] private float ragePerHit = 0.04f;
    [SerializeField] private float rageFallPerSecond = 0.15f;
    /// <summary>
    /// The rage at which each level from Low to Ultra begins.
    /// </summary>
    [SerializeField] private float[] rageLevels = { 0.2f, 0.4f, 0.6f, 0.85f };

    private float rage;
    private RageType rageType;

    protected override void OnEnable()
    {
        base.OnEnable();
        TouchHandler.OnTap += TouchHandler_OnHit;
        TouchHandler.OnSwipe += TouchHandler_OnHit;
        TouchHandler.OnHoldTap += TouchHandler_OnHit;
        BoosterChecker.OnBoosterStart += BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish += BoosterChecker_OnBoosterFinish;
    }

    protected override void OnDisable()
    {
        TouchHandler.OnTap -= TouchHandler_OnHit;
        TouchHandler.OnSwipe -= TouchHandler_OnHit;
        TouchHandler.OnHoldTap -= TouchHandler_OnHit;
        BoosterChecker.OnBoosterStart -= BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish -= BoosterChecker_OnBoosterFinish;
        base.OnDisable();
    }

    private void Start()
    {
        SetGolden(false);
        SetRage(0f);
    }

    private void Update()
    {
        if (rage > 0f)
        {
            SetRage(rage - rageFallPerSecond * Time.deltaTime);
        }
    }

    /// <summary>
    /// Each of count hits fills the meter by ragePerHit.
    /// </summary>
    public override void AddCount(int count)
    {
        SetRage(rage + count * ragePerHit);
    }

    private void SetRage(float value)
    {
        rage = Mathf.Clamp01(value);
        rageBar.fillAmount = rage;
        RageType type = RageType.None;
        for (int i = 0; i < rageLevels.Length; i++)
        {
            if (rage >= rageLevels[i])
            {
                type = RageType.Low + i;
            }
        }
        if (type != rageType)
        {
            rageType = type;
            if (OnRageChange != null)
            {
                OnRageChange(type);
            }
        }
    }

    private void SetGolden(bool isGolden)
    {
        rageBarSprite.SetSprite(isGolden ? SpriteKeys.GOLDEN_MONEY_BOOSTER_RAGE_BAR_NAME : SpriteKeys.BASIC_RAGE_BAR_NAME);
        rageStickSprite.SetSprite(isGolden ? SpriteKeys.GOLDEN_MONEY_BOOSTER_RAGE_STICK_NAME : SpriteKeys.BASIC_RAGE_STICK_NAME);
        iconSprite.SetSprite(isGolden ? SpriteKeys.GOLDEN_MONEY_CASH_SPRITE_NAME : SpriteKeys.BASIC_CASH_SPRITE_NAME);
    }

    private void TouchHandler_OnHit(Vector2 position, float damage, bool isCritical)
    {
        counter.text = damage.GetShortNumber(roundMagnitude: true);
        AddCount(1);
    }

    private void BoosterChecker_OnBoosterStart(ActionBoosterType type)
    {
        if (type == ActionBoosterType.GoldenBucks)
        {
            SetGolden(true);
        }
    }

    private void BoosterChecker_OnBoosterFinish(ActionBoosterType type)
    {
        if (type == ActionBoosterType.GoldenBucks)
        {
            SetGolden(false);
        }
    }
}
