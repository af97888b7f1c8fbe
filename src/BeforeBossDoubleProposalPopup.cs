/*
 * Gives the reward shown after the pre-boss chest is opened. If gift-chest gems are pending they
 * are the reward; otherwise one entry is drawn at random by weight from the gift manager's reward
 * list. GenerateReward fills the label, the shadow label and the sprite, then passes
 * boosterControl.Show a callback that credits the reward, shows the banner and hides the popup.
 * AddReward turns each reward type into a booster count or a double-damage duration.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;

[UsedImplicitly]
public class BeforeBossDoubleProposalPopup : GUIPopup
{
    private const string BOOSTER_COUNT_SUFFIX = "x";
    private const string DOUBLE_DAMAGE_HOURS_SUFFIX = " hours";
    private const string GEMS_SPRITE_NAME = "chest_icon_reputation_gems";
    private const string GEMS_LABEL = "ui.before.boss.money.gems.description";

    [SerializeField] tk2dSprite rewardSprite;
    [SerializeField] tk2dTextMesh rewardLabel;
    [SerializeField] tk2dTextMesh rewardLabelShadow;
    [SerializeField] GUIControl shineControl;
    [SerializeField] GUIControl boosterControl;

    private int rewardBoosterCount;
    private RewardType rewardBoosterType;

    /// <summary>
    /// Raised by AddReward with the booster type for the three booster rewards; double damage does
    /// not raise it.
    /// </summary>
    public static event Action<ActionBoosterType> OnBoosterEarned;

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        GenerateReward();

        shineControl.Show();
        // The particle effect is created 0.8 s later as a child of the reward sprite, in its local
        // space.
        Scheduler.Instance.CallMethodWithDelay(this, () =>
            ParticleSystemManager.Instance.CreateSystem("FX_DailyGift_boosts_popup", true, Vector3.zero, Quaternion.identity, rewardSprite.CachedTransform, TransformMode.Local), 0.8f);

        base.Show(onFinished, immediately, delay, callInvokes);
    }

    private void GenerateReward()
    {
        var cachedGiftManager = GiftManager.Instance;

        // Pending gems take priority. The callback adds them to the player and resets the counter
        // to zero, so the next showing uses the weighted draw unless new gems have been generated.
        if (cachedGiftManager.GiftChestGeneratedGems != 0)
        {
            rewardLabel.text = cachedGiftManager.GiftChestGeneratedGems + LocalisationManager.Instance.GetTextByKey(GEMS_LABEL);
            rewardLabelShadow.text = cachedGiftManager.GiftChestGeneratedGems + LocalisationManager.Instance.GetTextByKey(GEMS_LABEL);
            rewardSprite.SetSprite(GEMS_SPRITE_NAME);
            boosterControl.Show(a =>
            {
                StatisticsManager.Instance.Gems += cachedGiftManager.GiftChestGeneratedGems;
                cachedGiftManager.GiftChestGeneratedGems = 0;

                ProposalManager.Instance.ShowBanner();
                HideImmediately();
            });
        }
        else
        {
            var rewardInfo = cachedGiftManager.BeforeBossRewardInfo;

            // Weighted pick: weights 2, 3 and 5 give a total of 10. A roll of 4.0 fails the first
            // entry (4 > 2) and passes the second (4 <= 2 + 3), so index 1 is chosen. An empty
            // list gives a total of 0, no entry is chosen and boosterControl is not shown.
            var commonWeigth = 0.0f;
            var weigthCounter = 0.0f;
            for (int i = 0; i < rewardInfo.Count; i++)
            {
                commonWeigth += rewardInfo[i].rewardWeight;
            }

            var randomizeWeigth = UnityEngine.Random.Range(0.0f, commonWeigth);

            for (int i = 0; i < rewardInfo.Count; i++)
            {
                if (randomizeWeigth <= rewardInfo[i].rewardWeight + weigthCounter)
                {
                    var initialReward = rewardInfo[i].rewardCount;
                    if (rewardInfo[i].type == RewardType.DoubleDamage)
                    {
                        // Double damage is counted in hours: the base count plus the X2 booster's
                        // additional duration, scaled by the helicopter upgrade multiplier.
                        initialReward += BoosterManager.Instance.BoosterX2Cash.AdditionalDuration;
                        initialReward *= ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("helicopter");
                    }

                    var currentReward = initialReward *
                        (IsNotBoosterReward(rewardInfo[i].type) ? ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("cat_statue")
                            : 1 + ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeLevelByKey("cat_statue"));
                    // Double-damage hours show one decimal, truncated rather than rounded: 2.75
                    // gives 2, and floor(27.5) % 10 is 7, so the label reads 2.7 hours. Other
                    // rewards print the whole value followed by x.
                    var rewardAmountText = rewardInfo[i].type != RewardType.DoubleDamage
                        ? currentReward.ToString()
                        : Mathf.FloorToInt(currentReward) + "." + Mathf.FloorToInt(currentReward * 10) % 10;
                    rewardLabel.text = rewardAmountText + (rewardInfo[i].type != RewardType.DoubleDamage ? BOOSTER_COUNT_SUFFIX : DOUBLE_DAMAGE_HOURS_SUFFIX);
                    rewardLabelShadow.text = rewardAmountText + (rewardInfo[i].type != RewardType.DoubleDamage ? BOOSTER_COUNT_SUFFIX : DOUBLE_DAMAGE_HOURS_SUFFIX);
                    rewardSprite.SetSprite(rewardInfo[i].spriteName);
                    boosterControl.Show(a =>
                    {
                        // i still holds the chosen index when the callback runs, because the loop
                        // breaks right after this.
                        AddReward(rewardInfo[i].type, currentReward);
                        ProposalManager.Instance.ShowBanner();
                        HideImmediately();
                    });
                    break;
                }
                weigthCounter += rewardInfo[i].rewardWeight;
            }
        }
    }

    /// <summary>
    /// Counts are truncated to int, so 2.9 boosters become 2. Double-damage hours become seconds,
    /// so 1.5 hours adds 5400.
    /// </summary>
    private void AddReward(RewardType type, float count)
    {
        var cachedStatisticsManager = StatisticsManager.Instance;
        var boosterEarned = ActionBoosterType.None;
        switch (type)
        {
            case RewardType.GoldenBucks:
                cachedStatisticsManager.ChangeBoosterCount(ActionBoosterType.GoldenBucks, (int)count);
                boosterEarned = ActionBoosterType.GoldenBucks;
                break;
            case RewardType.MoneyGun:
                cachedStatisticsManager.ChangeBoosterCount(ActionBoosterType.Autotap, (int)count);
                boosterEarned = ActionBoosterType.Autotap;
                break;
            case RewardType.MoneyRain:
                cachedStatisticsManager.ChangeBoosterCount(ActionBoosterType.MoneyRain, (int)count);
                boosterEarned = ActionBoosterType.MoneyRain;
                break;
            case RewardType.DoubleDamage:
                cachedStatisticsManager.DoubleDamageBoosterDuration += (int)(count * 3600);
                boosterEarned = ActionBoosterType.None;
                break;
        }

        if (OnBoosterEarned != null && boosterEarned != ActionBoosterType.None)
        {
            OnBoosterEarned(boosterEarned);
        }
    }

    private bool IsNotBoosterReward(RewardType type)
    {
        var isBooster = true;
        isBooster &= type == RewardType.GoldenBucks;
        isBooster &= type == RewardType.MoneyGun;
        isBooster &= type == RewardType.MoneyRain;
        isBooster &= type == RewardType.DoubleDamage;

        return isBooster;
    }
}
