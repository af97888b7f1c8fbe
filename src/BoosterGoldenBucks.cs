/*
 * Golden-bucks booster whose duration is the base plus the upgrade step's duration, scaled by the
 * helicopter house upgrade.
 */
using UnityEngine;

public class BoosterGoldenBucks : Booster {
    [SerializeField]
    private float increasedDamageMultiplier = 2;
    private float currentDuration;

    public float CurrentDuration {
        get {
            return currentDuration;
        }
    }

    public float IncreasedDamageMultiplier {
        get {
            return increasedDamageMultiplier;
        }
    }

    public override int SecDuration {
        get {
            return (int)currentDuration;
        }
    }

    public override void Initialize() {
        base.Initialize();
        // For example, 30 + 10 with a multiplier of 1.5 gives 60. SecDuration truncates the result
        // to an int.
        currentDuration = (secDuration + upgrade.CurrentBoosterUpgradeStep.duration) * HouseUpgradesList.Instance.GetUpgradeMultiplierByKey(HouseUpgradeKeys.HOUSE_UPGRADE_HELICOPTER);
    }
}
