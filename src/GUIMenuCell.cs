/*
 * Base class for priced shop cells. It holds the shared icon, price and buy-button references,
 * maps currency types to sprites, and lays out the price row. It also turns a held coins button
 * into repeated purchases. OnDown/OnUp set a pressed flag, and Update then calls the virtual
 * BuyCoinsButton_OnClick at an interval that shrinks with each repeat, so subclasses override that
 * method to do the actual buy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class GUIMenuCell : GUIContentCell
{
	[SerializeField] protected tk2dBaseSprite iconSprite;
	[SerializeField] protected tk2dBaseSprite iconBackSprite;
	[SerializeField] protected tk2dBaseSprite currencyIconSprite;
	[SpriteName("currencyIconSprite"), SerializeField] private string spriteCoins;
	[SpriteName("currencyIconSprite"), SerializeField] private string spriteGems;
	[SerializeField] protected tk2dTextMesh labelDescription;
	[SerializeField] protected tk2dUIItem buyRealButton;
	[SerializeField] protected tk2dUIItem buyCoinsButton;
	[SerializeField] protected Transform completeButton;
	[SerializeField] protected tk2dBaseSprite completeButtonSprite;
	[SerializeField] protected GUILabelPrice priceLabel;
	[SerializeField] protected tk2dTextMesh coinsPriceLabel;

	[SerializeField] private GUILayoutCell flexedCell;
	[SerializeField] private GUILayoutCell fixedCell;
	[SerializeField] private GUILayoutCell textCell;
	[SerializeField] private GUILayouter priceLayouter;

	/// <summary>
	/// The repeat interval starts at maxIntervalBetweenPurchases and shrinks by reductionOfTime per
	/// purchase, but never drops below minIntervalBetweenPurchases.
	/// </summary>
	[SerializeField] private float minIntervalBetweenPurchases;
	[SerializeField] private float maxIntervalBetweenPurchases;
	[SerializeField] private float reductionOfTime;
    protected StoreItem currentStoreItem;

    [Header("options of purchases by pressing")]
    [SerializeField] private bool isPressAvailable = true;

	/// <summary>
	/// Seconds left until the next repeated purchase while the button is held.
	/// </summary>
	private float currentTimeForNewUpgrade;

	/// <summary>
	/// Number of purchases made during the current hold, used to shorten the interval.
	/// </summary>
	private int reductionCount;

	protected bool isPressed;

	public tk2dUIItem CoinsButton
	{
		get
		{
			return buyCoinsButton;
		}
	}

	protected System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

	protected override void OnEnable()
	{
		base.OnEnable();
		buyRealButton.OnClick += BuyRealButton_OnClick;
		buyCoinsButton.OnDown += BuyCoinsButton_OnDown;
		buyCoinsButton.OnUp += BuyCoinsButton_OnUp;
	}

	protected override void OnDisable()
	{
		buyRealButton.OnClick -= BuyRealButton_OnClick;
		buyCoinsButton.OnDown -= BuyCoinsButton_OnDown;
		buyCoinsButton.OnUp -= BuyCoinsButton_OnUp;
		// A hold cut off here never hears its release, so it ends now.
		BuyCoinsButton_OnUp();
		base.OnDisable();
	}

	protected virtual void Update()
	{
		if (isPressAvailable && isPressed)
		{
			if (currentTimeForNewUpgrade > 0)
			{
				currentTimeForNewUpgrade -= Time.deltaTime;
			}
			else
			{
				// The first purchase happens on the frame the button goes down, because OnDown
				// sets the timer to 0. With max 0.5, reduction 0.1 and min 0.2, later gaps are
				// 0.4, 0.3, then 0.2 from then on.
				BuyCoinsButton_OnClick();
				reductionCount++;

				currentTimeForNewUpgrade = maxIntervalBetweenPurchases - reductionOfTime * reductionCount;
				if (currentTimeForNewUpgrade < minIntervalBetweenPurchases)
				{
					currentTimeForNewUpgrade = minIntervalBetweenPurchases;
				}
			}
		}
	}

	protected void CheckButton()
	{
		// The layout is deferred to end of frame so the label text and layout rects set earlier in
		// the frame are used.
		StartCoroutine(CheckButtonEndOfFrame());
	}

	private IEnumerator CheckButtonEndOfFrame()
	{
		yield return new WaitForEndOfFrame();

		// Sizes the text cell to the measured width of the current price string.
		textCell.FixedSizeValue = coinsPriceLabel.GetEstimatedMeshBoundsForString(coinsPriceLabel.text).size.x;
		Rect r = new Rect(textCell.ReceivedRect.position, new Vector2(textCell.SizeValue, textCell.ReceivedRect.height));
		// Centres the price inside the flexed cell by splitting the spare width in half. The
		// constant 29 is doubled on retina. For example, width 200, text 42, non-retina gives (200
		// - 29 - 42) / 2 = 64.5.
		fixedCell.FixedSizeValue = (flexedCell.ReceivedRect.width - 29f * (tk2dSystem.IsRetina ? 2f : 1f) - textCell.SizeValue) * 0.5f;
		priceLayouter.OccupiedPixels = r;
		priceLayouter.UpdateLayout();
		// The price layouter is updated before the root layouter so the root lays out around the
		// new price row.
		rootLayouter.UpdateLayout();
	}

	protected string GetCurrencySpriteName(CurrencyType currencyType)
	{
		switch (currencyType)
		{
			case CurrencyType.Coins:
				return spriteCoins;
			case CurrencyType.Gems:
				return spriteGems;
			default:
				// Returns null for any currency other than coins or gems.
				return null;
		}
	}
	private void SetPrice()
	{
		if (currentStoreItem != null)
		{
            priceLabel.SetPrice(currentStoreItem.PriceString, null, null);
        }
		else
		{
			// Clears the price label when no store item is bound.
			priceLabel.SetPrice(string.Empty, null, null);
		}
	}

	/// <summary>
	/// Base behaviour only plays the effect and sound. Subclasses override this to buy, and the
	/// hold-repeat in Update calls the override.
	/// </summary>
	protected virtual void BuyCoinsButton_OnClick()
	{
		Vector3 pos = buyCoinsButton.transform.position;
		pos.z = -15f;
		ParticleSystemManager.Instance.PlaySystemOnce("FX_Upgrade_buy_stars", pos, Quaternion.identity, null, TransformMode.World);
		AudioManager.Instance.PlayAudioWithKey("buy");
	}

	protected virtual void BuyRealButton_OnClick()
	{
		Vector3 pos = buyRealButton.transform.position;
		pos.z = -15f;
		ParticleSystemManager.Instance.PlaySystemOnce("FX_Upgrade_buy_cash", pos, Quaternion.identity, null, TransformMode.World);
		AudioManager.Instance.PlayAudioWithKey("buy");
	}

    private void StoreItem_OnPriceChanged(StoreItem obj)
	{
		SetPrice();
	}

	protected void BuyCoinsButton_OnUp()
	{
		isPressed = false;
		// Resets the repeat state so the next press buys immediately and starts again from the
		// longest interval.
		currentTimeForNewUpgrade = maxIntervalBetweenPurchases;
		reductionCount = 0;
	}

	protected void BuyCoinsButton_OnDown()
	{
		isPressed = true;
		currentTimeForNewUpgrade = 0;
	}
}
