/*
 * Asset-backed singleton list of house upgrades, with lookups by key that return neutral values
 * when no upgrade matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class HouseUpgradesList : ScriptableSingleton<HouseUpgradesList>
{
    [SerializeField]
    private List<HouseUpgrade> houseUpgrades = new List<HouseUpgrade>();

    public List<HouseUpgrade> HouseUpgrades
    {
        get
        {
            return houseUpgrades;
        }
    }

    public float GetUpgradeMultiplierByKey(string key)
    {
        for(int i = 0; i < houseUpgrades.Count; i++)
        {
            if(houseUpgrades[i].HouseUpgradeKey == key)
            {
                // The first match wins. Level 0 gives 1. Any other level gives the multiplier
                // times the level capped at the maximum, so 0.5 at level 3 of 5 gives 1.5, and 0.5
                // at level 1 gives 0.5. An unknown key returns 1.
                var multiplier = houseUpgrades[i].UpgradeLevel > 0 ? houseUpgrades[i].HouseUpgradeMultiplier * Mathf.Clamp(houseUpgrades[i].UpgradeLevel, 1, houseUpgrades[i].MaxLevelUpgrade) : 1f;
                return multiplier;
            }
        }
        return 1f;
    }

    /// <summary>
    /// Returns the stored level of the first upgrade with this key, or 0 when the key is not
    /// listed.
    /// </summary>
    public int GetUpgradeLevelByKey(string key)
    {
        for (int i = 0; i < houseUpgrades.Count; i++)
        {
            if (houseUpgrades[i].HouseUpgradeKey == key)
            {
                return houseUpgrades[i].UpgradeLevel;
            }
        }
        return 0;
    }
}
