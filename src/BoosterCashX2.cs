/*
 * Double-cash booster whose duration combines the base duration, the upgrade step's duration and
 * the cat statue house level.
 */
using UnityEngine;

public class BoosterCashX2 : Booster {
    [SerializeField]
    private float increasedCashMultiplier = 2;
    private float currentDuration;
    private float additionalDuration;

    public float CurrentDuration {
        get {
            return currentDuration;
        }
    }

    public float IncreasedCashMultiplier {
        get {
            return increasedCashMultiplier;
        }
    }

    public override int SecDuration {
        get {
            return (int)currentDuration;
        }
    }

    public float AdditionalDuration {
        get {
            return additionalDuration;
        }
    }

    public override void Initialize() {
        base.Initialize();
        // The result is (secDuration + step duration) × (1 + cat statue level) × 60. For example,
        // 30 and 10 with statue level 1 give 40 × 2 × 60 = 4800. SecDuration truncates this to an
        // int.
        currentDuration = (secDuration + upgrade.CurrentBoosterUpgradeStep.duration) * (1 + HouseUpgradesList.Instance.GetUpgradeLevelByKey(HouseUpgradeKeys.HOUSE_UPGRADE_CAT_STATUE)) * 60f;
        // Step duration divided by 60, not scaled by the statue; a duration of 10 gives about
        // 0.167.
        additionalDuration = upgrade.CurrentBoosterUpgradeStep.duration / 60f; 
    }
}
