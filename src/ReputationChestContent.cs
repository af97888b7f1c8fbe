/*
 * Gem-priced chest that pays coins scaled by its coefficient and the current booster cash
 * multiplier.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class ReputationChestContent : GemsCurrencyShopContent
{
    [SerializeField]
    private float chestCoef = 100f;

    public float ChestCoins
    {
        get
        {
            // Recomputed on every read, so the payout uses the multiplier in effect at the moment
            // of purchase.
            return SingletonMonoBehaviour<ProposalManager>.Instance.GetChestCoinsValue(chestCoef) * SingletonMonoBehaviour<BoosterManager>.Instance.BoosterCashMultiplier;
        }
    }

    protected override void BuyInternal(System.Action<bool> callback)
    {
        // Charges gems and marks the chest bought first. It then credits coins and records
        // analytics, the chest level and an achievement. The callback has already reported success
        // before the coins are added.
        base.BuyInternal(callback);
        SingletonMonoBehaviour<StatisticsManager>.Instance.Coins += ChestCoins;
        SingletonMonoBehaviour<StatisticsManager>.Instance.SendChestBoughtAnalytics();
        SingletonMonoBehaviour<StatisticsManager>.Instance.LastChestLevel = SingletonMonoBehaviour<StatisticsManager>.Instance.LevelStage;
        SingletonMonoBehaviour<AchievementManager>.Instance.RegisterReputationChestOpening(1);
        SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("Purchase_reputation_chest", null);
    }
}
