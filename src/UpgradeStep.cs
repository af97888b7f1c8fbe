/*
 * Serializable upgrade data: BoosterUpgradeStep holds five booster stats scalable together, and
 * UpgradeStep describes one upgrade level with its multiplier, skin, cash type and slots.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BoosterUpgradeStep
{
    public float duration, damage, chance, tapPerSec, healthPercent;

    public BoosterUpgradeStep(float duration, float damage, float chance, float tapPerSec, float healthPercent)
    {
        this.duration = duration;
        this.damage = damage;
        this.chance = chance;
        this.tapPerSec = tapPerSec;
        this.healthPercent = healthPercent;
    }

    /// <summary>
    /// Builds a new step with every field multiplied, leaving the operand unchanged; duration 2
    /// times 1.5 gives 3.
    /// </summary>
    public static BoosterUpgradeStep operator *(BoosterUpgradeStep b, float f)
    {
        return new BoosterUpgradeStep(b.duration * f, b.damage * f, b.chance * f, b.tapPerSec * f, b.healthPercent * f);
    }
}

[System.Serializable]
public class UpgradeStep
{
    public int upgradeStep;
    public int upgradeLevel;
    public float upgradeCoinsMultiplier;

    [Spine.Unity.SpineSkin]
    public string upgradeSkinName;
    public int count;
    public CashDenominationType denominationType;
    public CashSizeType sizeType;
    public List<UpgradeSlot> upgradeSlots = new List<UpgradeSlot>();
}
