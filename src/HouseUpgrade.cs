/*
 * Mansion upgrade whose level and "new" flag are stored in StatisticsManager under its key, with
 * one price per level in a serialized array. BuyForPrestige only spends prestige and reports the
 * result. Raising the level goes through the UpgradeLevel setter, which stores the level, sends
 * analytics and raises OnUpgrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class HouseUpgrade : Content
{
    // Events
    public static event Action<string> OnUpgrade;

    [SerializeField]
    [Enum(typeof(HouseUpgradeKeys))]
    private string houseUpgradeKey;

    /// <summary>
    /// One entry per level. The array length is the maximum level, and the entry at the current
    /// level is the price of the next step.
    /// </summary>
    [SerializeField]
    private int[] prices;
    [SerializeField]
    private float houseUpgradeMultiplier;

    public string HouseUpgradeKey
    {
        get
        {
            return houseUpgradeKey;
        }
    }

    public float HouseUpgradeMultiplier
    {
        get
        {
            return houseUpgradeMultiplier;
        }
    }

    /// <summary>
    /// True while levels remain, so with 3 prices, levels 0 to 2 are open and level 3 is closed.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return UpgradeLevel < MaxLevelUpgrade;
        }
    }

    public bool IsNew
    {
        get
        {
            return SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsNewHouseUpgrade(houseUpgradeKey);
        }

        set
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.SetHouseUpgradeIsNew(houseUpgradeKey, value);
        }
    }

    public int UpgradeLevel
    {
        get
        {
            return SingletonMonoBehaviour<StatisticsManager>.Instance.GetHouseUpgradeLevel(houseUpgradeKey);
        }
        set
        {
            // Setting the current level again does nothing, so no analytics or event fire. The
            // equality check runs before the clamp, so setting -1 at level 0 still stores 0 and
            // fires both analytics calls and the event.
            if(UpgradeLevel != value)
            {
                value = Mathf.Clamp(value, 0, int.MaxValue);
                SingletonMonoBehaviour<StatisticsManager>.Instance.SetHouseUpgradeLevel(houseUpgradeKey, value);
                SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("Mansion_upgraded", new Dictionary<string, object> { { "Mansion_upgraded", houseUpgradeKey } });
                // Sends the sum of all upgrade levels. It is read after the new level is stored,
                // so it includes this change.
                SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("Mansion_level", GetMansionLevel());
                if(OnUpgrade != null)
                {
                    OnUpgrade(houseUpgradeKey);
                }
            }
        }
    }

    public int MaxLevelUpgrade
    {
        get
        {
            return prices.Length;
        }
    }

    public float UpgradePrice
    {
        get
        {
            // The index is clamped to the last entry, so the price stays at the final step at
            // maximum level: prices {10, 20, 30} at level 3 give 30. With an empty array the clamp
            // yields -1 and the lookup throws.
            return prices[Mathf.Clamp(UpgradeLevel, 0, prices.Length - 1)];
        }
    }

    public bool CanBuy
    {
        get
        {
            return SingletonMonoBehaviour<StatisticsManager>.Instance.Prestige >= UpgradePrice;
        }
    }

    public string UpgradeName
    {
        get
        {
            return LocalisationManager.LocalizedStringOrSource(nameLocalizationKey);
        }
    }

    /// <summary>
    /// Spends prestige only when it is affordable and reports the result either way. The level is
    /// not changed here.
    /// </summary>
    public void BuyForPrestige(Action<bool> callback)
    {
        if (CanBuy)
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.Prestige -= UpgradePrice;
            if(callback != null)
            {
                callback(true);
                callback = null;
            }
        }
        else
        {
            if(callback != null)
            {
                callback(false);
                callback = null;
            }
        }
    }

    /// <summary>
    /// Totals the stored levels for every public constant string declared on HouseUpgradeKeys,
    /// whether or not an upgrade object exists for it.
    /// </summary>
    private int GetMansionLevel()
    {
        int mansionLevel = 0;
        List<string> upgradeKeys = new List<string>();

        var list = GetStringsFields(typeof(HouseUpgradeKeys));
        for (int j = 0; j < list.Length; j++)
        {
            upgradeKeys.Add(list[j]);
        }

        for(int i = 0; i < upgradeKeys.Count; i++)
        {
            mansionLevel += SingletonMonoBehaviour<StatisticsManager>.Instance.GetHouseUpgradeLevel(String.Format(upgradeKeys[i]));
            
        }
        return mansionLevel;
    }

    private string[] GetStringsFields(Type sourceClassConstFields)
    {
        if (sourceClassConstFields != null)
        {
            var list = new List<string>();

            var fields = sourceClassConstFields.GetFields(System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Static);
            foreach (var field in fields)
            {
                // Keeps only const fields: requiring IsLiteral and not IsInitOnly leaves out
                // static readonly fields. A null type returns null rather than an empty array.
                if (field.IsLiteral && !field.IsInitOnly)
                {
                    var value = field.GetRawConstantValue();
                    if (value != null)
                        list.Add(value.ToString());
                }
            }

            return list.ToArray();
        }

        return null;
    }
}
