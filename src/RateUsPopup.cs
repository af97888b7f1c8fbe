/*
 * Shows a rate-the-game popup with one randomly chosen character animation dressed in the player's
 * current upgrades. Show first deactivates every non-null entry in skeletonAnimations, activates
 * one at random, then passes each upgrade from UpgradeManager to ApplyUpgrade for that character.
 * The rate button either reports no connection or asks RateMeManager for the store rating and
 * raises OnRate(true). Closing counts a rejection, and a game suspend hides the popup.
 */
using System;
using System.Collections.Generic;
using DigitalRubyShared;
using QuestSystem;
using Spine.Unity;
using UnityEngine;

public class RateUsPopup : GUIPopup
{
	[SerializeField] private Transform animationTransform;
	[SerializeField] private tk2dUIItem rateUsButton;
	[SerializeField] private Transform effectTransform;
	private ActionBoosterType boosterType;

	[SerializeField] private List<SkeletonAnimation> skeletonAnimations = new List<SkeletonAnimation>();
	
	public ActionBoosterType BoosterType { get { return boosterType; } }
	
	public static event Action<bool> OnRate;

	protected override void OnEnable()
	{
		base.OnEnable();
		rateUsButton.OnClick += RateUsButton_OnClick;
		GameManager.OnGameSuspend += GameManager_OnGameSuspend;
	}

	protected override void OnDisable()
	{
		rateUsButton.OnClick -= RateUsButton_OnClick;
		GameManager.OnGameSuspend -= GameManager_OnGameSuspend;
		base.OnDisable();
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay,
		bool callInvokes)
	{
		base.Show(onFinished, immediately, delay, callInvokes);
		
		// All characters are turned off first so only the randomly picked one is visible; null
		// slots are skipped here.
		for (int i = 0, n = skeletonAnimations.Count; i < n; i++)
		{
			SkeletonAnimation skeletonAnimation = skeletonAnimations[i];

			if (skeletonAnimation != null)
			{
				skeletonAnimation.gameObject.SetObjectActive(false);
			}
		}

		SkeletonAnimation characterAnimation = skeletonAnimations.RandomObject();
		characterAnimation.gameObject.SetObjectActive(true);

		List<Upgrade> upgrades = UpgradeManager.Instance.Upgrades;
		for (int i = 0, n = upgrades.Count; i < n; i++)
		{
			// Upgrades are applied in list order, so when several of them set a skin, the last
			// one's skin stays on the character.
			ApplyUpgrade(upgrades[i],characterAnimation);
		}
	}
	
	
	public void Initialize(ActionBoosterType type)
	{
		boosterType = type;
	}

	private void ApplyUpgrade(Upgrade currentUpgrade, SkeletonAnimation characterAnimation)
	{
		if (currentUpgrade != null)
		{
			var upgradeSlots = currentUpgrade.UpgradeSlots;
			if (upgradeSlots != null)
			{
				for (int j = 0, o = upgradeSlots.Count; j < o; j++)
				{
					var slot = upgradeSlots[j];
					// Each slot swaps one attachment on the shown skeleton only; the deactivated
					// characters keep their own attachments.
					characterAnimation.Skeleton.SetAttachment(slot.upgradeSlotName, slot.upgradeAttachmentName);
				}
			}

			if (currentUpgrade.CachedCurrentStep != null)
			{
				string currentSkin = currentUpgrade.CachedCurrentStep.upgradeSkinName;

				if (!string.IsNullOrEmpty(currentSkin))
				{
					characterAnimation.Skeleton.SetSkin(currentSkin);
				}
			}
		}
	}
	
	private void RateUsButton_OnClick()
	{
		// While offline nothing is rated and OnRate is not raised, only the no-internet message is
		// shown.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Hide();
			GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
		}
		else
		{
			RateMeManager.Instance.RateItunes();
			if (OnRate != null)
			{
				OnRate(true);
			}
			Hide();
		}
	}

	protected override void CloseButton_OnClick()
	{
		base.CloseButton_OnClick();

		// Counted only through the close button, not when the popup hides after a rating or a
		// suspend.
		StatisticsManager.Instance.RateUsRejectedCount += 1;
	}

	private void GameManager_OnGameSuspend(bool isPaused)
	{
		if (isPaused)
		{
			Hide();
		}
	}
}
