/*
 * Base for gem-bought boosters, holding the serialized type, duration, price and unlock level,
 * plus the Upgrade from UpgradeManager whose BoosterUpgradeType matches this booster's type.
 * Initialize looks that upgrade up, and subclasses override it to derive their values from the
 * upgrade's step. While the component is enabled, an Upgrade.OnUpgrade for the same key reruns
 * Initialize. Buy spends gems from StatisticsManager and reports success through a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Booster : MonoBehaviour {
    [SerializeField]
    protected ActionBoosterType type;
    [SerializeField]
    protected int secDuration;
    [SerializeField]
    protected float gemsPrice;
    [SerializeField]
    protected int startLevel;
    protected Upgrade upgrade;

    public ActionBoosterType Type {
        get {
            return type;
        }
    }

    public virtual int SecDuration {
        get {
            return secDuration;
        }
    }

    public float GemsPrice {
        get {
            return gemsPrice;
        }
    }

    public int StartLevel {
        get {
            return startLevel;
        }
    }

    /// <summary>
    /// Open once the level stage reaches startLevel, or when a chest granted it, or whenever the
    /// house button is active.
    /// </summary>
    public bool IsOpen {
        get {
            return StatisticsManager.Instance.LevelStage >= startLevel 
                || IsEarnedOnChest
                || HouseManager.Instance.IsHouseButtonActive;
        }
    }

    /// <summary>
    /// Stored under the name of the booster type, so every Booster with the same type shares this
    /// flag.
    /// </summary>
    public bool IsEarnedOnChest {
        get {
            return CustomPlayerPrefs.GetBool(type.ToString(), false);
        }
        set {
            CustomPlayerPrefs.SetBool(type.ToString(), value, false);
        }
    }

    public bool CanBuy {
        get {
            return StatisticsManager.Instance.Gems >= GemsPrice;
        }
    }

    /// <summary>
    /// Subscribes only while enabled; OnDisable removes the same handler, so a disabled booster
    /// does not react to upgrades.
    /// </summary>
    void OnEnable() {
        Upgrade.OnUpgrade += Upgrade_OnUpgrade;
    }

    void OnDisable() {
        Upgrade.OnUpgrade -= Upgrade_OnUpgrade;
    }

    /// <summary>
    /// upgrade stays null when no Upgrade matches this type, and both the subclasses and the
    /// upgrade handler read members of it.
    /// </summary>
    public virtual void Initialize() {
        List<Upgrade> upgrades = UpgradeManager.Instance.Upgrades;
        upgrade = upgrades.Find(obj => obj.BoosterUpgradeType == type);
    }

    /// <summary>
    /// Deducts the price before calling back with true. With too few gems nothing is spent and the
    /// callback gets false. A null callback is accepted.
    /// </summary>
    protected void Buy(Action<bool> callback) {
        if(CanBuy) {
            StatisticsManager.Instance.Gems -= GemsPrice;
            if(callback != null) {
                callback(true);
                callback = null;
            }
        } else {
            if(callback != null) {
                callback(false);
                callback = null;
            }
        }
    }

    /// <summary>
    /// Reinitializing recomputes the derived values through the subclass override whenever this
    /// booster's own upgrade changes.
    /// </summary>
    private void Upgrade_OnUpgrade(string upgradeKey, bool isStepChanged) {
        if(upgradeKey == upgrade.UpgradeKey) {
            Initialize();
        }
    }
}
