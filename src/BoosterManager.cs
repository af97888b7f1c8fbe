using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the boosters: a copy of each BoostersList prefab under this object, one per type,
/// initialized on wake once UpgradeManager holds the upgrades. A booster works its values out
/// again when its own upgrade changes (Booster), and when a mansion upgrade changes or progress is
/// restored (here).
/// </summary>
public class BoosterManager : SingletonMonoBehaviour<BoosterManager>
{
    private Dictionary<ActionBoosterType, Booster> boosters = new Dictionary<ActionBoosterType, Booster>(new ActionBoosterTypeComparer());

    private bool isIncreasedDamageActive;

    /// <summary>
    /// True while the increased damage (golden bucks) booster runs.
    /// </summary>
    public bool IsIncreasedDamageActive
    {
        get
        {
            return isIncreasedDamageActive;
        }
    }

    public BoosterMoneyGun BoosterMoneyGun
    {
        get
        {
            return GetBooster(ActionBoosterType.Autotap) as BoosterMoneyGun;
        }
    }

    public BoosterMoneyRain BoosterMoneyRain
    {
        get
        {
            return GetBooster(ActionBoosterType.MoneyRain) as BoosterMoneyRain;
        }
    }

    public BoosterGoldenBucks BoosterGoldenBucks
    {
        get
        {
            return GetBooster(ActionBoosterType.GoldenBucks) as BoosterGoldenBucks;
        }
    }

    public BoosterDamageX2 BoosterX2Damage
    {
        get
        {
            return GetBooster(ActionBoosterType.CriticalDamage) as BoosterDamageX2;
        }
    }

    public BoosterCashX2 BoosterX2Cash
    {
        get
        {
            return GetBooster(ActionBoosterType.IncreasedCash) as BoosterCashX2;
        }
    }

    /// <summary>
    /// The x2 cash multiplier while the player holds x2 cash time
    /// (StatisticsManager.DoubleDamageBoosterDuration), else 1.
    /// </summary>
    public float BoosterCashMultiplier
    {
        get
        {
            return StatisticsManager.Instance.DoubleDamageBoosterDuration > 0 ? BoosterX2Cash.IncreasedCashMultiplier : 1f;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (Instance == this)
        {
            List<Booster> prefabs = ScriptableSingleton<BoostersList>.Instance.Boosters;
            for (int i = 0, count = prefabs.Count; i < count; i++)
            {
                boosters.Add(prefabs[i].Type, Instantiate(prefabs[i], transform));
            }
            InitializeBoosters();
        }
    }

    private void OnEnable()
    {
        HouseUpgrade.OnUpgrade += HouseUpgrade_OnUpgrade;
        RestoreProgressPopup.OnProgressRestored += InitializeBoosters;
        BoosterChecker.OnBoosterStart += BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish += BoosterChecker_OnBoosterFinish;
    }

    private void OnDisable()
    {
        HouseUpgrade.OnUpgrade -= HouseUpgrade_OnUpgrade;
        RestoreProgressPopup.OnProgressRestored -= InitializeBoosters;
        BoosterChecker.OnBoosterStart -= BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish -= BoosterChecker_OnBoosterFinish;
    }

    /// <summary>
    /// Null when no booster of the type is listed.
    /// </summary>
    public Booster GetBooster(ActionBoosterType type)
    {
        Booster booster;
        boosters.TryGetValue(type, out booster);
        return booster;
    }

    private void InitializeBoosters()
    {
        foreach (Booster booster in boosters.Values)
        {
            booster.Initialize();
        }
    }

    private void HouseUpgrade_OnUpgrade(string houseUpgradeKey)
    {
        InitializeBoosters();
    }

    private void BoosterChecker_OnBoosterStart(ActionBoosterType type)
    {
        switch (type)
        {
            case ActionBoosterType.GoldenBucks:
                isIncreasedDamageActive = true;
                break;
            case ActionBoosterType.Autotap:
                AchievementManager.Instance.RegisterMoneyGunUse(1);
                break;
            case ActionBoosterType.MoneyRain:
                AchievementManager.Instance.RegisterMoneyRainUse(1);
                break;
        }
    }

    private void BoosterChecker_OnBoosterFinish(ActionBoosterType type)
    {
        if (type == ActionBoosterType.GoldenBucks)
        {
            isIncreasedDamageActive = false;
        }
    }
}
