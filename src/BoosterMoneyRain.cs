/*
 * Sets up a money-rain booster: a health fraction computed once in Initialize, a rate of damage
 * labels, and a rectangle in 0–1 relative coordinates where the labels appear. The duration getter
 * adds any bought "money_rain_duration" extension to the base on every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class BoosterMoneyRain : Booster
{
    [SerializeField, Range(0f, 1f)]
    private float defaultHealthPercent = 0.05f;
    [SerializeField]
    private float damageLabelsPerSecond;
    /// <summary>
    /// Together with the fields below, these four fractions bound the label area: top 0.7 and
    /// bottom 0.5 give a vertical band, and left 0.2 and right 0.8 give a horizontal span.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float moneyRainDamageLabelRelativePositionTop = 0.7f;
    [SerializeField, Range(0f, 1f)]
    private float moneyRainDamageLabelRelativePositionBottom = 0.5f;
    [SerializeField, Range(0f, 1f)]
    private float moneyRainDamageLabelRelativePositionLeft = 0.2f;
    [SerializeField, Range(0f, 1f)]
    private float moneyRainDamageLabelRelativePositionRight = 0.8f;
    private float healthPercent;

    public float HealthPercent
    {
        get
        {
            return healthPercent;
        }
    }

    public float DamageLabelsPerSecond
    {
        get
        {
            return damageLabelsPerSecond;
        }
    }

    public float MoneyRainDamageLabelRelativePositionTop
    {
        get
        {
            return moneyRainDamageLabelRelativePositionTop;
        }
    }

    public float MoneyRainDamageLabelRelativePositionBottom
    {
        get
        {
            return moneyRainDamageLabelRelativePositionBottom;
        }
    }

    public float MoneyRainDamageLabelRelativePositionLeft
    {
        get
        {
            return moneyRainDamageLabelRelativePositionLeft;
        }
    }

    public float MoneyRainDamageLabelRelativePositionRight
    {
        get
        {
            return moneyRainDamageLabelRelativePositionRight;
        }
    }

    /// <summary>
    /// Adds the seconds of the first BoosterUpgrade keyed "money_rain_duration" only when it is
    /// bought. Otherwise the base duration is returned unchanged.
    /// </summary>
    public override int SecDuration
    {
        get
        {
            List<ShopContent> shopContents = ScriptableSingleton<ShopContentList>.Instance.ShopContents;
            BoosterUpgrade boosterUpgrade = shopContents.Find((ShopContent obj) => {
                BoosterUpgrade durationUpgrade = obj as BoosterUpgrade;
                return durationUpgrade != null ? durationUpgrade.ContentKey == "money_rain_duration" : false;
            } ) as BoosterUpgrade;
            float currentDurationIncreaseVariantValue = 0f;
            if (boosterUpgrade != null && boosterUpgrade.IsBought)
            {
                currentDurationIncreaseVariantValue = boosterUpgrade.UpgradeSeconds;
            }
            return base.SecDuration + (int)currentDurationIncreaseVariantValue;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        // The fraction is (default + step bonus) scaled by the "helicopter" multiplier, so (0.05 +
        // 0.02) × 2 gives 0.14. The Range attribute limits only the inspector default, not this
        // result, which can go above 1 with large multipliers.
        healthPercent = (defaultHealthPercent + upgrade.CurrentBoosterUpgradeStep.healthPercent) * ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("helicopter");
    }
}
