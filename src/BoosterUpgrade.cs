/*
 * Gem-priced shop item that carries a count of extra seconds, which booster duration getters add
 * once it is bought. Initialize only defers to the base.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class BoosterUpgrade : GemsCurrencyShopContent
{
    [SerializeField]
    private int upgradeSeconds;

    public int UpgradeSeconds
    {
        get
        {
            return upgradeSeconds;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
    }
}
