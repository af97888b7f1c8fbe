/*
 * Defines one upgrade, whose level, open flag and new flag are stored in StatisticsManager under
 * upgradeKey rather than in the asset itself. CalculateCachedSteps reads that level and picks the
 * previous, current and next entries of upgradeSteps. From them it recomputes price, coins, money
 * count and denomination, and it runs from Initialize and from every real change of UpgradeLevel.
 * Several getters also apply HouseUpgradesList multipliers each time they are read. BuyForCoins
 * and BuyForGems only deduct currency and report success; they leave the level alone. OnUpgrade
 * announces level changes, and cat damage is computed on demand from the catDamageInfos jump
 * points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Upgrade :
	Content
{
	[SerializeField][Enum(typeof(UpgradeKeys))]
	private string upgradeKey;

	[SerializeField][Enum(typeof(ParticleSystemKeys))]
	private string effectKey;

	[SerializeField]
	private int startLevel;

	[SerializeField]
	private ActionBoosterType boosterUpgradeType;

	[SerializeField]
	private BoosterUpgradeStep boosterUpgradeStep;

	[SerializeField]
	private int boosterUpgradeMaxLevel;

	[Header("Price")][SerializeField]
	private float startPrice;

	[SerializeField]
	private float priceMultiplier;

	[SerializeField]
	private CurrencyType currencyType;

	[Header("Coins")][SerializeField]
	private float startCoins;

	[Header("Upgrades")][SerializeField]
	private List<UpgradeStep> upgradeSteps;

	[Header("CatDamage")][SerializeField]
	private CatDamageInfo[] catDamageInfos;

	/// <summary>
	/// The derived fields below are filled only by CalculateCachedSteps, so they hold defaults
	/// until Initialize runs or the level changes.
	/// </summary>
	private float currentPrice;

	private float currentCoins;

	private float currentMoneyCount;

	private float currentMoneyDenomination;

	private UpgradeStep cachedPreviousStep;

	private UpgradeStep cachedCurrentStep;

	/// <summary>
	/// The step reached by the highest level recorded before a progress reset, so it can be shown
	/// after the live level drops.
	/// </summary>
	private UpgradeStep cachedCurrentStepBeforeProgressReset;

	private UpgradeStep cachedNextStep;

	public static event Action<string, bool> OnUpgrade;

	public CurrencyType CurrentCurrencyType
	{
		get
		{
			return this.currencyType;
		}
	}

	public int BoosterUpgradeMaxLevel
	{
		get
		{
			return this.boosterUpgradeMaxLevel;
		}
	}

	public ActionBoosterType BoosterUpgradeType
	{
		get
		{
			return this.boosterUpgradeType;
		}
	}

	/// <summary>
	/// Scales the configured step by the current level with BoosterUpgradeStep's multiplication
	/// operator.
	/// </summary>
	public BoosterUpgradeStep CurrentBoosterUpgradeStep
	{
		get
		{
			return this.boosterUpgradeStep * this.UpgradeLevel;
		}
	}

	public int StartLevel
	{
		get
		{
			return this.startLevel;
		}
	}

	public float StartPrice
	{
		get
		{
			return this.startPrice;
		}
	}

	public bool IsOpen
	{
		get
		{
			return StatisticsManager.Instance.GetIsOpenUpgrade(this.upgradeKey);
		}
		set
		{
			StatisticsManager.Instance.SetUpgradeIsOpen(this.upgradeKey, value);
		}
	}

	public bool IsNew
	{
		get
		{
			return StatisticsManager.Instance.GetIsNewUpgrade(this.upgradeKey);
		}
		set
		{
			StatisticsManager.Instance.SetUpgradeIsNew(this.upgradeKey, value);
		}
	}

	public UpgradeStep CachedPreviousStep
	{
		get
		{
			return this.cachedPreviousStep;
		}
	}

	public UpgradeStep CachedCurrentStep
	{
		get
		{
			return this.cachedCurrentStep;
		}
	}

	public UpgradeStep CachedCurrentStepBeforeProgressReset
	{
		get
		{
			return this.cachedCurrentStepBeforeProgressReset;
		}
	}

	public UpgradeStep CachedNextStep
	{
		get
		{
			return this.cachedNextStep;
		}
	}

	/// <summary>
	/// The level lives in StatisticsManager, so a read always reflects the stored value rather than
	/// a cached copy.
	/// </summary>
	public int UpgradeLevel
	{
		get
		{
			return StatisticsManager.Instance.GetUpgradeLevel(this.upgradeKey);
		}
		set
		{
			// Only a real change stores, recalculates the caches and fires OnUpgrade, telling whether
			// the current step changed. Negative values are stored as 0.
			if (this.UpgradeLevel != value)
			{
				value = UnityEngine.Mathf.Clamp(value, 0, int.MaxValue);
				StatisticsManager.Instance.SetUpgradeLevel(this.upgradeKey, value);
				bool isStepChanged = this.CalculateCachedSteps();
				if (Upgrade.OnUpgrade != null)
				{
					Upgrade.OnUpgrade(this.upgradeKey, isStepChanged);
				}
			}
		}
	}

	/// <summary>
	/// Setting this clamps negatives to 0 and stores only on change, but raises no event and does
	/// not recalculate the caches.
	/// </summary>
	public int UpgradeLevelBeforeProgressReset
	{
		get
		{
			return StatisticsManager.Instance.GetUpgradeLevelBeforeProgressReset(this.upgradeKey);
		}
		set
		{
			if (this.UpgradeLevelBeforeProgressReset != value)
			{
				value = UnityEngine.Mathf.Clamp(value, 0, int.MaxValue);
				StatisticsManager.Instance.SetUpgradeLevelBeforeProgressReset(this.upgradeKey, value);
			}
		}
	}

	public string UpgradeKey
	{
		get
		{
			return this.upgradeKey;
		}
	}

	public string UpgradeName
	{
		get
		{
			return LocalisationManager.LocalizedStringOrSource(this.nameLocalizationKey);
		}
	}

	public string UpgradeDescription
	{
		get
		{
			return LocalisationManager.LocalizedStringOrSource(this.descriptionLocalizationKey);
		}
	}

	public string CompleteUpgradeDescription
	{
		get
		{
			return LocalisationManager.LocalizedStringOrSource(this.completeDescriptionLocalizationKey);
		}
	}

	public string EffectKey
	{
		get
		{
			return this.effectKey;
		}
	}

	public float UpgradeCoins
	{
		get
		{
			return this.currentCoins;
		}
	}

	public float UpgradePrice
	{
		get
		{
			// Gem prices are rounded to whole numbers, while coin prices stay fractional and are
			// divided by the "dance_floor" house multiplier on every read.
			if (this.CurrentCurrencyType == CurrencyType.Gems)
			{
				return UnityEngine.Mathf.Round(this.currentPrice);
			}
			return this.currentPrice / ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("dance_floor");
		}
	}

	/// <summary>
	/// Returns null when the level is still below the first step's upgradeLevel, because then no
	/// step is cached.
	/// </summary>
	public List<UpgradeSlot> UpgradeSlots
	{
		get
		{
			List<UpgradeSlot> result = null;
			if (this.cachedCurrentStep != null)
			{
				result = this.cachedCurrentStep.upgradeSlots;
			}
			return result;
		}
	}

	public List<UpgradeSlot> UpgradeSlotsBeforeProgressReset
	{
		get
		{
			List<UpgradeSlot> result = null;
			if (this.cachedCurrentStepBeforeProgressReset != null)
			{
				result = this.cachedCurrentStepBeforeProgressReset.upgradeSlots;
			}
			return result;
		}
	}

	public float CurrentUpgradeStepProgress
	{
		get
		{
			float result = 0f;
			// The fraction of the way from the current step to the next. With steps at 10 and 20
			// and level 15 it gives 0.5, and it is 0 on the last step.
			if (this.cachedCurrentStep != null && this.cachedNextStep != null)
			{
				result = (float)(this.UpgradeLevel - this.cachedCurrentStep.upgradeLevel) / (this.cachedNextStep.upgradeLevel - this.cachedCurrentStep.upgradeLevel);
			}
			return result;
		}
	}

	/// <summary>
	/// This checks coins whatever currencyType is set, and CanBuyGems checks gems in the same way,
	/// so callers pick the one that matches.
	/// </summary>
	public bool CanBuy
	{
		get
		{
			return StatisticsManager.Instance.Coins >= this.UpgradePrice;
		}
	}

	public bool CanBuyGems
	{
		get
		{
			return StatisticsManager.Instance.Gems >= this.UpgradePrice;
		}
	}

	public float MoneyCount
	{
		get
		{
			// The cached count is scaled by the "vault" house multiplier each time it is read.
			return this.currentMoneyCount * ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("vault");
		}
	}

	public float MoneyDenomination
	{
		get
		{
			return this.currentMoneyDenomination;
		}
	}

	public CatDamageInfo[] CatDamageInfos
	{
		get
		{
			return this.catDamageInfos;
		}
	}

	public float CalculatedCatDamage
	{
		get
		{
			return this.CalculateCatDamage();
		}
	}

	public override void Initialize()
	{
		this.CalculateCachedSteps();
	}

	public void BuyForCoins(Action<bool> callback)
	{
		// A successful buy moves the price from Coins into CoinsSpent. Raising UpgradeLevel is
		// left to whoever handles the callback.
		if (this.CanBuy)
		{
			StatisticsManager.Instance.Coins -= this.UpgradePrice;
			StatisticsManager.Instance.CoinsSpent += this.UpgradePrice;
			if (callback != null)
			{
				callback(true);
				callback = null;
			}
		}
		else if (callback != null)
		{
			callback(false);
			callback = null;
		}
	}

	public void BuyForGems(Action<bool> callback)
	{
		if (this.CanBuyGems)
		{
			StatisticsManager.Instance.Gems -= this.UpgradePrice;
			if (callback != null)
			{
				callback(true);
				callback = null;
			}
		}
		else if (callback != null)
		{
			callback(false);
			callback = null;
		}
	}

	/// <summary>
	/// Per-level bonus between jump point jumpIndex and the next one, at two thirds of the
	/// straight-line slope. Damage 10 at level 0 and 40 at level 20 gives 30 / (1.5 * 20) = 1 per
	/// level, so level 5 adds 5. It is 0 on the last jump point or below jumpIndex's level.
	/// </summary>
	public float CalculateDamageStep(int jumpIndex)
	{
		float damageStep = 0f;
		if (this.catDamageInfos.Length > 1 && jumpIndex < this.catDamageInfos.Length - 1)
		{
			int jumpLevel = this.catDamageInfos[jumpIndex].jumpLevel;
			int nextJumpLevel = this.catDamageInfos[jumpIndex + 1].jumpLevel;
			float defaultDamage = this.catDamageInfos[jumpIndex].deafaultDamage;
			float nextDefaultDamage = this.catDamageInfos[jumpIndex + 1].deafaultDamage;
			float damagePerLevel = (nextDefaultDamage - defaultDamage) / (1.5f * (nextJumpLevel - jumpLevel));
			// Adds damagePerLevel once for each level above the jump level, which equals
			// damagePerLevel times that difference; at or below the jump level the loop never
			// runs.
			for (int i = 0; i < this.UpgradeLevel - this.catDamageInfos[jumpIndex].jumpLevel; i++)
			{
				damageStep += damagePerLevel;
			}
		}
		return damageStep;
	}

	/// <summary>
	/// Sums the count of every step whose upgradeLevel is at or below currentLevel. It scans the
	/// whole list, so step order does not matter here.
	/// </summary>
	private int CalculateCount(int currentLevel)
	{
		int totalCount = 0;
		int i = 0;
		int count = this.upgradeSteps.Count;
		while (i < count)
		{
			UpgradeStep upgradeStep = this.upgradeSteps[i];
			if (currentLevel >= upgradeStep.upgradeLevel)
			{
				totalCount += upgradeStep.count;
			}
			i++;
		}
		return totalCount;
	}

	/// <summary>
	/// Rebuilds every cache from the stored level and returns whether the current step is now a
	/// different object, which UpgradeLevel passes on through OnUpgrade.
	/// </summary>
	private bool CalculateCachedSteps()
	{
		int upgradeLevel = this.UpgradeLevel;
		// This is max(level, stored value), so the before-reset level only rises here and never
		// falls.
		this.UpgradeLevelBeforeProgressReset = UnityEngine.Mathf.Clamp(upgradeLevel, this.UpgradeLevelBeforeProgressReset, int.MaxValue);
		UpgradeStep oldCurrentStep = this.cachedCurrentStep;
		this.cachedPreviousStep = null;
		this.cachedCurrentStep = null;
		this.cachedNextStep = null;
		int i = 0;
		int count = this.upgradeSteps.Count;
		// Each scan stops at the first step above the level, so upgradeSteps are expected in
		// ascending upgradeLevel order. The last step passed becomes current, with its neighbours
		// as previous and next.
		while (i < count)
		{
			if (this.upgradeSteps[i].upgradeLevel > upgradeLevel)
			{
				break;
			}
			this.cachedPreviousStep = ((i - 1 >= 0) ? this.upgradeSteps[i - 1] : null);
			this.cachedCurrentStep = this.upgradeSteps[i];
			this.cachedNextStep = ((i + 1 < count) ? this.upgradeSteps[i + 1] : null);
			i++;
		}
		// Finds the last step at or below the before-reset level, but the field is not cleared
		// first, so it keeps its old value when no step qualifies.
		int j = 0;
		int count2 = this.upgradeSteps.Count;
		while (j < count2)
		{
			if (this.upgradeSteps[j].upgradeLevel > this.UpgradeLevelBeforeProgressReset)
			{
				break;
			}
			this.cachedCurrentStepBeforeProgressReset = this.upgradeSteps[j];
			j++;
		}
		// The price grows geometrically: startPrice 100, priceMultiplier 1.15 and level 2 give 100
		// * 1.3225 = 132.25.
		this.currentPrice = this.startPrice * UnityEngine.Mathf.Pow(this.priceMultiplier, upgradeLevel);
		// Coins are the product of upgradeCoinsMultiplier over the steps reached, times level and
		// startCoins. Multipliers 2 and 3 at level 4 with startCoins 5 give 6 * 20 = 120, and
		// level 0 always gives 0.
		this.currentCoins = 1f;
		int k = 0;
		int count3 = this.upgradeSteps.Count;
		while (k < count3)
		{
			if (this.upgradeSteps[k].upgradeLevel > upgradeLevel)
			{
				break;
			}
			this.currentCoins *= this.upgradeSteps[k].upgradeCoinsMultiplier;
			k++;
		}
		this.currentCoins *= upgradeLevel * this.startCoins;
		// Money values are left unchanged when no step is reached yet.
		if (this.cachedCurrentStep != null)
		{
			float fraction = 0f;
			float fromValue = this.CalculateCount(upgradeLevel);
			float toValue = fromValue;
			if (this.cachedNextStep != null)
			{
				fraction = (float)(upgradeLevel - this.cachedCurrentStep.upgradeLevel) / (this.cachedNextStep.upgradeLevel - this.cachedCurrentStep.upgradeLevel);
				toValue = this.CalculateCount(this.cachedNextStep.upgradeLevel);
			}
			// Interpolates the running total of counts toward the total at the next step. Steps at
			// 0 (count 2) and 10 (count 3) at level 5 give a lerp from 2 to 5 at 0.5, which is
			// 3.5.
			this.currentMoneyCount = UnityEngine.Mathf.Lerp(fromValue, toValue, fraction);
			fraction = 0f;
			fromValue = this.cachedCurrentStep.count;
			toValue = fromValue;
			if (this.cachedNextStep != null)
			{
				fraction = (float)(upgradeLevel - this.cachedCurrentStep.upgradeLevel) / (this.cachedNextStep.upgradeLevel - this.cachedCurrentStep.upgradeLevel);
				toValue = this.cachedNextStep.count;
			}
			// Denomination blends only the two steps' own counts; the same example gives a lerp
			// from 2 to 3 at 0.5, which is 2.5.
			this.currentMoneyDenomination = UnityEngine.Mathf.Lerp(fromValue, toValue, fraction);
		}
		// Compares references, so a change of step is detected even between steps whose values are
		// equal.
		return oldCurrentStep != this.cachedCurrentStep;
	}

	/// <summary>
	/// Picks the last jump point whose jumpLevel is at or below the level, adds its damage step and
	/// scales the result by the "statue" multiplier and by 3. Jumps at 0 and 20 with level 5 pick
	/// index 0.
	/// </summary>
	private float CalculateCatDamage()
	{
		float catDamage = 0f;
		int jumpIndex = 0;
		// Once the level exceeds the last jump point, that point is used and CalculateDamageStep
		// returns 0, so the damage stays flat.
		if (this.catDamageInfos[this.catDamageInfos.Length - 1].jumpLevel < this.UpgradeLevel)
		{
			jumpIndex = this.catDamageInfos.Length - 1;
		}
		else
		{
			for (int i = 0; i < this.catDamageInfos.Length; i++)
			{
				if (this.catDamageInfos[i].jumpLevel <= this.UpgradeLevel)
				{
					jumpIndex = i;
				}
			}
		}
		float damageStep = this.CalculateDamageStep(jumpIndex);
		catDamage += this.catDamageInfos[jumpIndex].deafaultDamage + damageStep;
		catDamage *= ScriptableSingleton<HouseUpgradesList>.Instance.GetUpgradeMultiplierByKey("statue");
		return catDamage *= 3f;
	}
}
