/*
 * A reward popup computes the subscription reward when enabled and grants it when the player
 * claims it. OnEnable forces GUI input on, subscribes to the claim button and fills in the coin
 * and gem labels. The claim handler adds the stored amounts to StatisticsManager, tells
 * SubscriptionManager the reward was claimed, and hides the popup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AutoRenewableSubscriptionRewardPopup : GUIPopup
{
    #region Variables
    [SerializeField]
    private tk2dUIItem claimButton;

    [SerializeField]
    private tk2dTextMesh coinsLabel;

    [SerializeField]
    private tk2dTextMesh gemsLabel;

    int rewardDay;
    float coinsReward;
    int gemsReward;
    #endregion

    #region Methods
    protected override void OnEnable()
    {
        if (claimButton != null)
        {
            SingletonMonoBehaviour<GUIManager>.Instance.InputForceEnable();
            claimButton.OnClick += ClaimButton_OnClick;
            // At least one day is paid, even when the count is zero or negative.
            rewardDay = Math.Max(SingletonMonoBehaviour<SubscriptionManager>.Instance.SubscriptionRewardCount, 1);
            float coinsPerDancerOnCurrentLevelStage = SingletonMonoBehaviour<LevelsManager>.Instance.CurrentLevel.CachedDancersGenerator.GetCoinsForLevelStage(DancersGenerator.DancerTypeForReward.Standart);
            // Multiplies coins per day, days, coins per standard dancer at the current stage, the
            // house upgrade multiplier and the booster cash multiplier; for example, 10 × 2 × 5 ×
            // 1 × 2 gives 200.
            coinsReward = SingletonMonoBehaviour<SubscriptionManager>.Instance.CoinsForDay * rewardDay * coinsPerDancerOnCurrentLevelStage * ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("house") * SingletonMonoBehaviour<BoosterManager>.Instance.BoosterCashMultiplier;
            gemsReward = SingletonMonoBehaviour<SubscriptionManager>.Instance.GemsForDay * rewardDay;
            coinsLabel.text = "+" + StuffUtility.GetShortNumber(coinsReward, "F2", true);
            gemsLabel.text = "+" + gemsReward.ToString();
        }

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (claimButton != null)
        {
            claimButton.OnClick -= ClaimButton_OnClick;
        }

        base.OnDisable();
    }

    private void ClaimButton_OnClick()
    {
        // Grants the amounts computed in OnEnable, without recomputing them at claim time.
        SingletonMonoBehaviour<StatisticsManager>.Instance.Gems += gemsReward;
        SingletonMonoBehaviour<StatisticsManager>.Instance.Coins += coinsReward;
        SingletonMonoBehaviour<SubscriptionManager>.Instance.claimReward();
        Hide();
    }
    #endregion
}
