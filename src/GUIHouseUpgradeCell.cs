/*
 * A house upgrade row in the prestige shop. Initialize binds one HouseUpgrade and fills the icon
 * and name, then Check sets the description, level, price and progress bar. Check also shows
 * exactly one of four state objects: buy, need prestige, fully upgraded, or unavailable. Upgrades
 * unlock in list order, so a row stays unavailable until the previous upgrade has at least one
 * level. Prestige, upgrade, restore and tutorial events keep every row in sync. During the house
 * tutorial, only the row keyed "house" stays clickable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class GUIHouseUpgradeCell : GUIContentCell
{
    /// <summary>
    /// Raised only after a successful purchase of the "house" upgrade while the active tutorial key
    /// is also "house".
    /// </summary>
    public static event Action OnFirstUpgradeBought;

	[SerializeField] private tk2dBaseSprite iconSprite;
	[SerializeField] private tk2dTextMesh nameLabel;
	[SerializeField] private tk2dTextMesh labelDescription;

	[SerializeField] private GameObject buyButtonObject;
	[SerializeField] private GameObject needPrestigeObject;
	[SerializeField] private GameObject fullyUpgradedObject;
	[SerializeField] private GameObject unavailableObject;

	[SerializeField] private tk2dUIItem buyButton;
	[SerializeField] private GameObject newAnimation;
	[SerializeField] private GameObject levelObject;
	[SerializeField] private tk2dTextMesh levelLabel;
	[SerializeField] private tk2dTextMesh priceLabel;
	[SerializeField] private tk2dTextMesh needPrestigePriceLabel;

	[SerializeField] private tk2dProgressBar progressBar;
	[SerializeField] private GameObject progressBarRoot;
	[SerializeField] private tk2dTextMesh progressBarLabel;

	/// <summary>
	/// Set by Initialize. Check and every handler dereference it, so Initialize must run with a
	/// non-null upgrade before the cell is enabled and receives events.
	/// </summary>
	private HouseUpgrade currentUpgrade;

	private StringBuilder stringBuilder = new StringBuilder();

	protected override void OnEnable()
	{
		buyButton.OnClick += BuyButton_OnClick;
		StatisticsManager.OnPrestigeChanged += StatisticsManager_OnPrestigeChanged;
		HouseTutorial.OnHouseTutorialStep += HouseTutorial_OnHouseTutorialStep;
		HouseUpgrade.OnUpgrade += HouseUpgrade_OnUpgrade;
        RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
        base.OnEnable();
	}

	protected override void OnDisable()
	{
		buyButton.OnClick -= BuyButton_OnClick;
		StatisticsManager.OnPrestigeChanged -= StatisticsManager_OnPrestigeChanged;
		HouseTutorial.OnHouseTutorialStep -= HouseTutorial_OnHouseTutorialStep;
		HouseUpgrade.OnUpgrade -= HouseUpgrade_OnUpgrade;
        RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
        base.OnDisable();
	}

    public void Initialize(HouseUpgrade houseUpgrade)
	{
		if (houseUpgrade != null)
		{
			currentUpgrade = houseUpgrade;

			iconSprite.SetSprite(currentUpgrade.IconName);
			nameLabel.text = currentUpgrade.UpgradeName;

			Check();
		}
	}

	public override void Check()
	{
		base.Check();

		StuffUtility.Clear(stringBuilder);
		stringBuilder.Append(currentUpgrade.Description);
        // Appends the total bonus, the multiplier times the level clamped to 0..MaxLevelUpgrade.
        // For example, multiplier 0.5 at level 4 of 10 appends 2.
        stringBuilder.Append (currentUpgrade.HouseUpgradeMultiplier * Mathf.Clamp (currentUpgrade.UpgradeLevel, 0f, currentUpgrade.MaxLevelUpgrade));
		labelDescription.text = stringBuilder.ToString();

		bool isSequential = false;
		List<HouseUpgrade> upgrades = ScriptableSingleton<HouseUpgradesList>.Instance.HouseUpgrades;
		// A row is sequential if it is first in the list or the previous upgrade's level is
		// non-zero. An upgrade whose key is missing from the list stays non-sequential. The loop
		// does not break, so the last matching key decides.
		for (int i = 0; i < upgrades.Count; i++)
		{
			if (currentUpgrade.HouseUpgradeKey == upgrades[i].HouseUpgradeKey)
			{
				isSequential = i > 0 && upgrades[i - 1].UpgradeLevel == 0 ? false : true;
			}
		}

		// For a sequential row, IsOpen and CanBuy choose buy, need prestige or fully upgraded. A
		// non-sequential row shows only unavailable, so exactly one of the four objects is active.
		buyButtonObject.SetActive(isSequential && currentUpgrade.CanBuy && currentUpgrade.IsOpen);
		needPrestigeObject.SetActive(isSequential && !currentUpgrade.CanBuy && currentUpgrade.IsOpen);
		fullyUpgradedObject.SetActive(isSequential && !currentUpgrade.IsOpen);
		unavailableObject.SetActive(!isSequential);

		// The "new" animation marks sequential upgrades that have never been bought.
		newAnimation.SetActive(isSequential && currentUpgrade.UpgradeLevel == 0);

		levelObject.SetActive(isSequential && currentUpgrade.UpgradeLevel > 0);

		StuffUtility.Clear(stringBuilder);
		stringBuilder.Append(LocalisationManager.LocalizedStringOrSource("ui.update.level"));
		stringBuilder.Replace("%tag_number%", currentUpgrade.UpgradeLevel.ToString());
		levelLabel.text = stringBuilder.ToString();

		priceLabel.text = currentUpgrade.UpgradePrice.ToString();
		needPrestigePriceLabel.text = currentUpgrade.UpgradePrice.ToString();

		// The fill is the fraction of levels bought, for example level 3 of 10 gives 0.3.
		progressBar.fillAmount = (float)currentUpgrade.UpgradeLevel / currentUpgrade.MaxLevelUpgrade;
		// The bar is hidden only for sequential upgrades that are no longer open.
		progressBarRoot.gameObject.SetActive(!isSequential || currentUpgrade.IsOpen);

		StuffUtility.Clear(stringBuilder);
        stringBuilder.Append("x");
        stringBuilder.Append(currentUpgrade.HouseUpgradeMultiplier);

		progressBarLabel.text = stringBuilder.ToString();
	}

	private void BuyButton_OnClick()
	{
		// On success the level is raised here before Check, so the row shows the new level
		// immediately.
		currentUpgrade.BuyForPrestige(result =>
		{
			if (result == true)
			{
				currentUpgrade.UpgradeLevel += 1;
				Check();

				Vector3 pos = buyButton.transform.position;
				pos.z = -15f;
				ParticleSystemManager.Instance.PlaySystemOnce("FX_Prestige_token_receiving", pos, Quaternion.identity, null, TransformMode.World);

				AudioManager.Instance.PlayAudioWithKey("buy");
				LLVibrationManager.PlayVibration(VibrationType.ImpactMedium);

				// Only the "house" row during the "house" tutorial signals the tutorial to move
				// on.
				if (currentUpgrade.HouseUpgradeKey == "house")
				{
					if (TutorialManager.Instance.CurrentTutorialKey == "house")
					{
						if (OnFirstUpgradeBought != null)
						{
							OnFirstUpgradeBought();
						}
					}
				}
			}
		});
	}

	private void StatisticsManager_OnPrestigeChanged(float count)
	{
		Check();
	}

	private void HouseUpgrade_OnUpgrade(string houseUpgradeKey)
	{
		Check();
	}

	private void RestoreProgressPopup_OnProgressRestored()
	{
		Check();
	}

	private void HouseTutorial_OnHouseTutorialStep(HouseTutorialStep step)
	{
		switch (step)
		{
			// While the finger points at the house row, all other rows disable their buy buttons
			// so the tutorial tap cannot be bypassed.
			case HouseTutorialStep.ShowUpgradeFinger:
				if (currentUpgrade.HouseUpgradeKey == "house")
				{
					GUIFinger finger = TutorialManager.Instance.CreateFinger("house_upgrade_button_finger", buyButton.transform, Vector3.zero, new Quaternion(), TransformMode.Local);
					finger.SetSortingLayer(SortingLayer.NameToID("GUI_Popup"), 51);
					finger.PlayAnimation(GUIFinger.AnimationType.TapDouble);
					finger.Show(false, finger1 => { });
				}
				else
				{
					buyButton.enabled = false;
				}
				break;
			case HouseTutorialStep.HideUpgradeFinger:
				if (currentUpgrade.HouseUpgradeKey == "house")
				{
					GUIFinger finger = TutorialManager.Instance.GetFinger("house_upgrade_button_finger");
					if (finger != null)
					{
						// The finger is destroyed only after its hide animation finishes.
						finger.Hide(false, finger1 =>
						{
							TutorialManager.Instance.DestroyFinger("house_upgrade_button_finger");
						});
					}
				}
				else
				{
					// Other rows get their buy buttons back when the tutorial step ends.
					buyButton.enabled = true;
				}
				break;
		}
	}
}
