/*
 * Critical-hit booster. Initialize picks a tier from criticalInfos by upgrade level, takes that
 * tier's base chance and damage multiplier range, and adds a chance bonus for each level past the
 * tier's jumpLevel. The garage house upgrade scales the multipliers on every read, and the chance
 * is clamped to 0..1.
 */
using UnityEngine;

public class BoosterDamageX2 : Booster {
    [SerializeField]
    private CriticalInfo[] criticalInfos;

    /// <summary>
    /// Defaults that apply until Initialize finds at least one CriticalInfo.
    /// </summary>
    private float minGoldenBucksDamageMultiplier = 1;
    private float maxGoldenBucksDamageMultiplier = 1;
    private float currentCritChance = 0.2f;
    private StatisticsManager cachedStatisticsManager;

    public float CurrentCritChance {
        get {
            return Mathf.Clamp01(currentCritChance);
        }
    }

    public float MinGoldenBucksDamageMultiplier {
        get {
            return minGoldenBucksDamageMultiplier * HouseUpgradesList.Instance.GetUpgradeMultiplierByKey(HouseUpgradeKeys.HOUSE_UPGRADE_GARAGE);
        }
    }

    public float MaxGoldenBucksDamageMultiplier {
        get {
            return maxGoldenBucksDamageMultiplier * HouseUpgradesList.Instance.GetUpgradeMultiplierByKey(HouseUpgradeKeys.HOUSE_UPGRADE_GARAGE);
        }
    }

    public override void Initialize() {
        base.Initialize();
        float criticalChanceIncrease = 0;
        if(criticalInfos != null && criticalInfos.Length > 0) {
            int currentIndex = 0;
            // Above the last tier's jumpLevel, the last tier is used. Otherwise the loop keeps the
            // last index whose jumpLevel is at or below the level, which is the highest such tier
            // only if jumpLevel rises along the array. Index 0 is used when no tier qualifies.
            if(criticalInfos[criticalInfos.Length - 1].jumpLevel < upgrade.UpgradeLevel) {
                currentIndex = criticalInfos.Length - 1;
            } else {
                for(int i = 0; i < criticalInfos.Length; i++) {
                    if(criticalInfos[i].jumpLevel <= upgrade.UpgradeLevel) {
                        currentIndex = i;
                    }
                }
            }
            // Adds chanceMultiplierForNextLevel once for each level past jumpLevel. For example,
            // jumpLevel 5, default 0.2, bonus 0.01 and level 8 give 0.2 + 3 × 0.01 = 0.23. At or
            // below jumpLevel the loop does not run.
            for(int i = 0; i < upgrade.UpgradeLevel - criticalInfos[currentIndex].jumpLevel; i++) {
                criticalChanceIncrease += criticalInfos[currentIndex].chanceMultiplierForNextLevel;
            }
            currentCritChance = criticalInfos[currentIndex].deafaultChance;
            maxGoldenBucksDamageMultiplier = criticalInfos[currentIndex].maxDamageMultiplier;
            minGoldenBucksDamageMultiplier = criticalInfos[currentIndex].minDamageMultiplier;
        }
        // With no criticalInfos the increase is 0, so the chance keeps its previous value.
        currentCritChance = currentCritChance + criticalChanceIncrease;
    }

    [System.Serializable]
    public struct CriticalInfo {
        public int jumpLevel;
        public float minDamageMultiplier;
        public float maxDamageMultiplier;
        public float deafaultChance;
        public float chanceMultiplierForNextLevel;
    }
}
