using System;
using UnityEngine;

/// <summary>
/// The boss's reward: the claim button gives boosterCount boosters of boosterType to start later
/// and tells OnBoosterEarned.
/// </summary>
public class BossRewardPopup : GUIPopup
{
    public static event Action<ActionBoosterType> OnBoosterEarned;

    [SerializeField]
    private tk2dUIItem claimButton;

    [SerializeField]
    private ActionBoosterType boosterType = ActionBoosterType.MoneyRain;

    [SerializeField]
    private int boosterCount = 1;

    protected override void OnEnable()
    {
        base.OnEnable();
        claimButton.OnClick += ClaimButton_OnClick;
    }

    protected override void OnDisable()
    {
        claimButton.OnClick -= ClaimButton_OnClick;
        base.OnDisable();
    }

    private void ClaimButton_OnClick()
    {
        SingletonMonoBehaviour<StatisticsManager>.Instance.ChangeBoosterCount(boosterType, boosterCount);
        if (OnBoosterEarned != null)
        {
            OnBoosterEarned(boosterType);
        }
        Hide();
    }
}
