/*
 * Sets up an auto-tap booster. Its tap rate is fixed once in Initialize, and its duration is
 * recomputed on every read as a base value plus any bought extension. Initialize calls the base
 * first and then reads the current upgrade step. The two shake settings are passed out unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class BoosterMoneyGun : Booster
{
    [SerializeField]
    private float defaultTouchesPerSecond = 3f;
    [SerializeField]
    private float moneyGunShakeDuration = 0.5f;
    [SerializeField]
    private float moneyGunShakeRadius = 3f;
    private float touchesPerSecond;

    public float TouchesPerSecond
    {
        get
        {
            return touchesPerSecond;
        }
    }

    public float MoneyGunShakeDuration
    {
        get
        {
            return moneyGunShakeDuration;
        }
    }

    public float MoneyGunShakeRadius
    {
        get
        {
            return moneyGunShakeRadius;
        }
    }

    /// <summary>
    /// Searches the shop list for the first BoosterUpgrade keyed "autotap_duration". Its seconds
    /// are added only when it is bought, so a base of 30 with a bought 15 gives 45. A missing or
    /// unbought entry adds 0.
    /// </summary>
    public override int SecDuration
    {
        get
        {
            List<ShopContent> shopContents = ScriptableSingleton<ShopContentList>.Instance.ShopContents;
            BoosterUpgrade boosterUpgrade = shopContents.Find((ShopContent obj) => {
                BoosterUpgrade durationUpgrade = obj as BoosterUpgrade;
                return durationUpgrade != null ? durationUpgrade.ContentKey == "autotap_duration" : false;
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
        // The rate is (default + step bonus) times the "helicopter" house multiplier, so (3 + 2) ×
        // 1.5 gives 7.5 taps per second. The multiplier is 1 when that house upgrade is at level 0
        // or not listed.
        touchesPerSecond = (defaultTouchesPerSecond + upgrade.CurrentBoosterUpgradeStep.tapPerSec) * ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("helicopter");
    }
}
