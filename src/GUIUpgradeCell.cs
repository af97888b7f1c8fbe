/*
 * A menu cell that displays one Upgrade: its icon, name, level label, a description with a number
 * put into the "%tag_number%" placeholder, the price, and a buy button that is enabled only when
 * the upgrade's current currency can be afforded. Initialize stores the upgrade and calls Check,
 * which rebuilds all of this display state. Check runs again whenever coins or gems change and
 * after each successful purchase. Buying goes through the upgrade's BuyForCoins or BuyForGems
 * callback, which raises the level and clears the "new" marker. Upgrade events become achievement
 * registrations, and character-upgrade tutorial steps show or hide a finger on the money-count
 * cell and lock or unlock the buy button on the other cells.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class GUIUpgradeCell : GUIMenuCell
{
	/// <summary>
	/// Occurs when the first upgrade is bought.
	/// </summary>
	public static event Action OnFirstUpgradeBought;
	
	[SerializeField]
	private tk2dTextMesh nameLabel;
	[SerializeField]
	private tk2dTextMesh upgradeLabel;
	
	[SerializeField]
	private tk2dProgressBar progressBar;
	[SerializeField]
	private Transform progressBarTransform;
	
	[SerializeField]
	private tk2dBaseSprite coinsButtonSprite;
	/// <summary>
	/// Check applies enableButton or disableButton to coinsButtonSprite, depending on whether the
	/// upgrade is affordable in its current currency.
	/// </summary>
	[SpriteName("coinsButtonSprite")]
	[SerializeField]
	private string enableButton;
	[SpriteName("coinsButtonSprite")]
	[SerializeField]
	private string disableButton;
	
	[SerializeField]
	private GUIControl newControl;
	[SerializeField]
	private Transform labelLevel;
	
	[SerializeField]
	private SkeletonAnimation skeletonAnimation;
	[SerializeField]
	[SpineAnimation]
	private string idleAnimation;
	
	[SerializeField]
	private GUILayoutCell levelCell;
	[SerializeField]
	private GUILayouter levelLayouter;
	
	[SerializeField]
	private GUIControl scaleLevelControl;
	
	/// <summary>
	/// Set only by Initialize. Check and every event handler read it without a null test, so
	/// Initialize must run before any of them.
	/// </summary>
	private Upgrade currentUpgrade;
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		
		// Coin and gem changes call Check again, so the button's enabled state follows the
		// player's balance.
		StatisticsManager.OnCoinsChanged += StatisticsManager_OnCoinsChanged;
		StatisticsManager.OnGemsChanged += StatisticsManager_OnGemsChanged;
		
		Upgrade.OnUpgrade += Upgrade_OnUpgrade;
		
		CharacterUpgradeTutorial.OnCharacterUpgradeTutorialStep += CharacterUpgradeTutorial_OnCharacterUpgradeTutorialStep;
	}
	
	protected override void OnDisable ()
	{
		StatisticsManager.OnCoinsChanged -= StatisticsManager_OnCoinsChanged;
		StatisticsManager.OnGemsChanged -= StatisticsManager_OnGemsChanged;
		
		Upgrade.OnUpgrade -= Upgrade_OnUpgrade;
		
		CharacterUpgradeTutorial.OnCharacterUpgradeTutorialStep -= CharacterUpgradeTutorial_OnCharacterUpgradeTutorialStep;
		
		base.OnDisable ();
	}
	
	public void Initialize(Upgrade upgrade)
	{
		// A null upgrade leaves the cell as it was, including any upgrade set earlier.
		if(upgrade != null)
		{
			currentUpgrade = upgrade;
			
			newControl.ShowImmediately();
			
			iconSprite.SetSprite(upgrade.IconName);
			nameLabel.text = upgrade.UpgradeName;
			Check();
		}
	}
	
	public override void Check ()
	{
		base.Check ();
		
		// stringBuilder is shared across Check, so it is cleared before each piece of text is
		// built.
		StuffUtility.Clear(stringBuilder);
		stringBuilder.Append(LocalisationManager.LocalizedStringOrSource("ui.update.level"));
		stringBuilder.Replace("%tag_number%", currentUpgrade.UpgradeLevel.ToString());
		
		upgradeLabel.text = stringBuilder.ToString();
		
		// The level cell width is the estimated text width plus 15 px of padding, doubled on
		// retina. For example, text 60 px wide gives 75, or 90 on retina.
		levelCell.FixedSizeValue = upgradeLabel.GetEstimatedMeshBoundsForString(upgradeLabel.text).size.x + 15f*(tk2dSystem.IsRetina ? 2f : 1f);
		
		// The layouter is told which area the level cell now occupies: the cell's received
		// position, the new width and the received height. It then lays out the rest around it.
		levelLayouter.OccupiedPixels = new Rect(levelCell.ReceivedRect.position, new Vector2(levelCell.SizeValue, levelCell.ReceivedRect.height));
		
		levelLayouter.UpdateLayout();
		
		currencyIconSprite.SetSprite(GetCurrencySpriteName(currentUpgrade.CurrentCurrencyType));
		
		// canBuy stays false for any currency type other than Coins or Gems.
		bool canBuy = false;
		
		switch (currentUpgrade.CurrentCurrencyType) {
			
			case CurrencyType.Coins:
				canBuy = currentUpgrade.CanBuy;
				break;
			case CurrencyType.Gems:
				canBuy = currentUpgrade.CanBuyGems;
				break;
		}
		
		if(canBuy)
		{
			coinsButtonSprite.SetSprite(enableButton);
			
			buyCoinsButton.enabled = true;
		}
		else
		{
			coinsButtonSprite.SetSprite(disableButton);
			
			buyCoinsButton.enabled = false;
			// The pressed flag is cleared together with disabling the button.
			isPressed = false;
		}
		
		// A new upgrade plays the idle animation, looping on track 0, in place of the level label.
		if(currentUpgrade.IsNew)
		{
			if(skeletonAnimation != null)
			{
				skeletonAnimation.State.SetAnimation(0, idleAnimation, true);
			}
			
			skeletonAnimation.gameObject.SetObjectActive(true);
			labelLevel.gameObject.SetObjectActive(false);
		}
		else
		{
			skeletonAnimation.gameObject.SetObjectActive(false);
			labelLevel.gameObject.SetObjectActive(true);
		}
		
		// There are three display modes. If a next step exists, the cell shows the price, the buy
		// button and the progress bar. If only a current step exists, the upgrade is finished and
		// the complete button is shown. If neither exists but the upgrade is a booster, the level
		// is compared with the booster's max level.
		if(currentUpgrade.CachedNextStep != null) 
		{
			StuffUtility.Clear(stringBuilder);
			
			stringBuilder.Append(currentUpgrade.UpgradeDescription);
			
			// Critical damage shows the crit chance as a percent (0.25 becomes 25), and "&" is
			// replaced with "x{min}-{max}" from the damage booster's multipliers. The other cases
			// fill the placeholder from the upgrade key, then from the cat damage, then from
			// UpgradeCoins.
			if(currentUpgrade.BoosterUpgradeType == ActionBoosterType.CriticalDamage) {
				stringBuilder.Replace("%tag_number%", (SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.CurrentCritChance*100f).GetShortNumber(roundMagnitude: true));
				var multiplier = string.Format(
					"x{0}-{1}",SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.MinGoldenBucksDamageMultiplier,
					SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.MaxGoldenBucksDamageMultiplier);
				stringBuilder.Replace("&", multiplier);
			}
			else if("money_count" == currentUpgrade.UpgradeKey) {
				stringBuilder.Replace("%tag_number%", currentUpgrade.MoneyCount.GetShortNumber(roundMagnitude: true));
			}
			else if("denomination" == currentUpgrade.UpgradeKey) {
				stringBuilder.Replace("%tag_number%", currentUpgrade.MoneyDenomination.GetShortNumber(roundMagnitude: true));
			}
			else if(currentUpgrade.CatDamageInfos.Length > 0) {
				stringBuilder.Replace("%tag_number%", currentUpgrade.CalculatedCatDamage.GetShortNumber(roundMagnitude: true));
			}
			else {
				stringBuilder.Replace("%tag_number%", currentUpgrade.UpgradeCoins.GetShortNumber(roundMagnitude: true));
			}

			labelDescription.text = stringBuilder.ToString();
			
			coinsPriceLabel.text = currentUpgrade.UpgradePrice.GetShortNumber(roundMagnitude: true);
			
			buyCoinsButton.gameObject.SetObjectActive(true);
			
			completeButton.gameObject.SetObjectActive(false);
			
			progressBarTransform.gameObject.SetObjectActive(true);
			
			// The bar shows the upgrade's progress through its current step.
			progressBar.fillAmount = currentUpgrade.CurrentUpgradeStepProgress;
		}
		else if(currentUpgrade.CachedCurrentStep != null) 
		{
			// In the finished mode, no price is set and the progress bar is hidden.
			buyCoinsButton.gameObject.SetObjectActive(false);
			
			completeButton.gameObject.SetObjectActive(true);
			
			isPressed = false;
			
			progressBarTransform.gameObject.SetObjectActive(false);
			
			StuffUtility.Clear(stringBuilder);
			
			stringBuilder.Append(currentUpgrade.UpgradeDescription);
			
			if(currentUpgrade.BoosterUpgradeType == ActionBoosterType.CriticalDamage) {
				stringBuilder.Replace("%tag_number%", (SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.CurrentCritChance*100f).GetShortNumber(roundMagnitude: true));
				var multiplier = string.Format(
					"x{0}-{1}",SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.MinGoldenBucksDamageMultiplier,
					SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.MaxGoldenBucksDamageMultiplier);
				stringBuilder.Replace("&", multiplier);
			}
			else if("money_count" == currentUpgrade.UpgradeKey) {
				stringBuilder.Replace("%tag_number%", currentUpgrade.MoneyCount.GetShortNumber(roundMagnitude: true));
			}
			else if("denomination" == currentUpgrade.UpgradeKey) {
				stringBuilder.Replace("%tag_number%", currentUpgrade.MoneyDenomination.GetShortNumber(roundMagnitude: true));
			}
			else {
				stringBuilder.Replace("%tag_number%", currentUpgrade.UpgradeCoins.GetShortNumber(roundMagnitude: true));
			}
			
			labelDescription.text = stringBuilder.ToString();
		}
		else if(currentUpgrade.BoosterUpgradeType != ActionBoosterType.None)
		{
			// In the booster mode, the placeholder is filled from the matching booster's live
			// values rather than from the upgrade.
			StuffUtility.Clear(stringBuilder);
			
			stringBuilder.Append(currentUpgrade.UpgradeDescription);
			
			switch (currentUpgrade.BoosterUpgradeType)
			{
				case ActionBoosterType.Autotap:
					stringBuilder.Replace("%tag_number%", SingletonMonoBehaviour<BoosterManager>.Instance.BoosterMoneyGun.TouchesPerSecond.GetShortNumber(roundMagnitude: true));
					break;
				case ActionBoosterType.GoldenBucks:
					stringBuilder.Replace("%tag_number%", SingletonMonoBehaviour<BoosterManager>.Instance.BoosterGoldenBucks.CurrentDuration.GetShortNumber(roundMagnitude: true));
					break;
				case ActionBoosterType.IncreasedCash:
					// The booster duration is in seconds and is shown through ToHHMM. For example,
					// 5400 seconds becomes a TimeSpan of 1 h 30 min.
					TimeSpan ts = TimeSpan.FromSeconds(SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Cash.CurrentDuration);
					stringBuilder.Replace("%tag_number%", ts.ToHHMM());
					break;
				case ActionBoosterType.CriticalDamage:
					stringBuilder.Replace("%tag_number%", (SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.CurrentCritChance*100f).GetShortNumber(roundMagnitude: true));
					var multiplier = string.Format(
						"x{0}-{1}",
						SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.MinGoldenBucksDamageMultiplier,
						SingletonMonoBehaviour<BoosterManager>.Instance.BoosterX2Damage.MaxGoldenBucksDamageMultiplier);
					stringBuilder.Replace("&", multiplier);
					break;
				case ActionBoosterType.MoneyRain:
					stringBuilder.Replace("%tag_number%", (SingletonMonoBehaviour<BoosterManager>.Instance.BoosterMoneyRain.HealthPercent*100f).GetShortNumber(roundMagnitude: true));
					break;
			}
			
			labelDescription.text = stringBuilder.ToString();
			coinsPriceLabel.text = currentUpgrade.UpgradePrice.GetShortNumber(roundMagnitude: true);
			
			// The buy and complete buttons are exclusive. With max level 5, level 4 shows buy, and
			// level 5 or above shows complete.
			buyCoinsButton.gameObject.SetObjectActive(currentUpgrade.BoosterUpgradeMaxLevel > currentUpgrade.UpgradeLevel);
			
			completeButton.gameObject.SetObjectActive(currentUpgrade.BoosterUpgradeMaxLevel <= currentUpgrade.UpgradeLevel);
			
			// Critical damage leaves the progress bar in whatever state it already had. Every
			// other booster type hides it.
			if(currentUpgrade.BoosterUpgradeType != ActionBoosterType.CriticalDamage)
			{
				progressBarTransform.gameObject.SetObjectActive(false);
			}
		}
		
		// The real-money buy button is hidden in every mode.
		buyRealButton.gameObject.SetObjectActive(false);
		
		CheckButton();
	}
	
	/// <summary>
	/// The coroutine waits in real time, so a zero time scale does not stall it. It then hides
	/// newControl, and once the hide finishes it stops the animation, swaps in the level label and
	/// shows newControl again.
	/// </summary>
	private IEnumerator HideNewLabel(float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		
		newControl.Hide(
			delegate(GUIControl obj) {
				if(skeletonAnimation != null)
				{
					skeletonAnimation.State.ClearTracks();
				}
				
				skeletonAnimation.gameObject.SetObjectActive(false);
				labelLevel.gameObject.SetObjectActive(true);
				
				newControl.Show();
			}
		);
	}
	
	private void StatisticsManager_OnCoinsChanged (double coinsValue)
	{
		Check();
	}
	
	private void StatisticsManager_OnGemsChanged (float gemsValue)
	{
		Check();
	}
	
	/// <summary>
	/// This handles both currencies, picked by CurrentCurrencyType. Clicks are ignored while the
	/// cell is not visible.
	/// </summary>
	protected override void BuyCoinsButton_OnClick ()
	{
		if(IsVisible)
		{
			switch (currentUpgrade.CurrentCurrencyType) {
				
				case CurrencyType.Coins:
					currentUpgrade.BuyForCoins(
						delegate(bool result) {
							
							if(result)
							{
								if(currentUpgrade.IsNew)
								{
									currentUpgrade.IsNew = false;
									
									StartCoroutine(HideNewLabel(0f));
								}
								
								// The level is raised here, after the purchase reports success,
								// and before Check, so the redrawn label and price reflect the new
								// level.
								currentUpgrade.UpgradeLevel += 1;
								
								scaleLevelControl.Show();
								
								Check();
								
								// Only the coin path calls the base click handler. The gem path
								// below plays its own particle and "buy" sound instead.
								base.BuyCoinsButton_OnClick();
								
								if(currentUpgrade.UpgradeKey == "money_count" && SingletonMonoBehaviour<TutorialManager>.Instance.CurrentTutorialKey == "character_upgrade" && OnFirstUpgradeBought != null)
								{
									OnFirstUpgradeBought();
								}
							}
						}
					);
					break;
				case CurrencyType.Gems:
					currentUpgrade.BuyForGems(
						delegate(bool result) {
							
							if(result)
							{
								if(currentUpgrade.IsNew)
								{
									currentUpgrade.IsNew = false;
									
									StartCoroutine(HideNewLabel(0f));
								}
								
								currentUpgrade.UpgradeLevel += 1;
								
								scaleLevelControl.Show();
								
								Check();
								
								var pos = buyCoinsButton.transform.position;
								// The particle spawns at the buy button's position with z forced
								// to -15.
								pos.z = -15f;
								
								SingletonMonoBehaviour<ParticleSystemManager>.Instance.PlaySystemOnce("FX_Upgrade_buy_gem", pos, Quaternion.identity, null, TransformMode.World);
								
								SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("buy");
								
								if(currentUpgrade.UpgradeKey == "money_count" && SingletonMonoBehaviour<TutorialManager>.Instance.CurrentTutorialKey == "character_upgrade" && OnFirstUpgradeBought != null)
								{
									OnFirstUpgradeBought();
								}
							}
						}
					);
					break;
			}						
		}
	}
	
	protected override void BuyRealButton_OnClick ()
	{
		if(IsVisible)
		{
			base.BuyRealButton_OnClick ();
		}
	}
	
	/// <summary>
	/// Every cell receives this event for every upgrade. The key comparisons make only the cell
	/// whose upgrade key equals key register an achievement.
	/// </summary>
	private void Upgrade_OnUpgrade (string key, bool isNewLevel)
	{
		if(key == "denomination" && currentUpgrade.UpgradeKey == key)
		{
			SingletonMonoBehaviour<AchievementManager>.Instance.RegisterMoneyDenominationOpening(1);
		}
		
		if(key == "money_count" && currentUpgrade.UpgradeKey == key)
		{
			SingletonMonoBehaviour<AchievementManager>.Instance.RegisterMoneyUpgrade(1);
		}
		
		// Clothes upgrades are all upgrades except "denomination" and "money_count".
		var clothesUpgrades = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades.FindAll(obj => obj.UpgradeKey != "denomination" && obj.UpgradeKey != "money_count");

		// Both values start at int.MaxValue and take the minimum over clothes upgrades that have a
		// current step. If none has one, skinLevel is registered as int.MaxValue.
		var clothesLevel = int.MaxValue;
		var skinLevel = int.MaxValue;
		
		if(clothesUpgrades != null && currentUpgrade.UpgradeKey == key && clothesUpgrades.Contains(currentUpgrade))
		{
			for (int i = 0, iMax = clothesUpgrades.Count; i < iMax; i++) 
			{
				if(clothesUpgrades[i] != null && clothesUpgrades[i].CachedCurrentStep != null)
				{
					if(clothesUpgrades[i].UpgradeLevel <= clothesLevel)
					{
						clothesLevel = clothesUpgrades[i].UpgradeLevel;
					}
					
					// For example, current steps 2, 1 and 3 give a skinLevel of 1, the lowest step
					// across all clothes.
					if(clothesUpgrades[i].CachedCurrentStep.upgradeStep <= skinLevel)
					{
						skinLevel = clothesUpgrades[i].CachedCurrentStep.upgradeStep;
					}
				}
			}
			
			// Each clothes upgrade event on the matching cell counts as one clothes upgrade and
			// reports the lowest skin step.
			SingletonMonoBehaviour<AchievementManager>.Instance.RegisterClothesUpgrade(1);
			SingletonMonoBehaviour<AchievementManager>.Instance.RegisterSkinUpgradeLevel(skinLevel);
		}
	}
	
	private void CharacterUpgradeTutorial_OnCharacterUpgradeTutorialStep (CharacterUpgradeStep step)
	{
		switch (step) {
			
			case CharacterUpgradeStep.ShowMoneyFinger:
				if(currentUpgrade.UpgradeKey == "money_count")
				{
					// The finger is parented to this cell's buy button and drawn in the GUI_Popup
					// sorting layer at order 51, so it appears above the popup.
					var finger = SingletonMonoBehaviour<TutorialManager>.Instance.CreateFinger("denomination_upgrade_button_finger", buyCoinsButton.transform);
					finger.SetSortingLayer(SortingLayer.NameToID("GUI_Popup"), 51);
					finger.PlayAnimation(GUIFinger.AnimationType.TapDouble);
					finger.Show(false, delegate(GUIFinger item) {
						
					});
				}
				else
				{
					// While the finger shows, every cell except money_count has its buy button
					// disabled, so the tutorial tap can only go to that cell.
					buyCoinsButton.enabled = false;
				}
				break;
			// On hide, the money_count cell destroys its finger after the hide animation ends.
			// Other cells enable their button again only if they can afford the upgrade in its
			// current currency.
			case CharacterUpgradeStep.HideMoneyFinger:
				if(currentUpgrade.UpgradeKey == "money_count")
				{
					var finger = SingletonMonoBehaviour<TutorialManager>.Instance.GetFinger("denomination_upgrade_button_finger");
					if(finger != null)
					{
						finger.Hide(false, delegate(GUIFinger item) {
							
							SingletonMonoBehaviour<TutorialManager>.Instance.DestroyFinger("denomination_upgrade_button_finger");
						});
					}
				}
				else if(currentUpgrade.CurrentCurrencyType == CurrencyType.Gems ? currentUpgrade.CanBuyGems : currentUpgrade.CanBuy)
				{
					buyCoinsButton.enabled = true;
				}
				else
				{
					buyCoinsButton.enabled = false;
				}
				break;
		}
	}
}
