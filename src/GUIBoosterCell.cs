/*
 * A shop cell that shows one gems-related offer and sells it. Initialize stores the offer, and
 * Check rebuilds the labels and chooses which buttons to show by testing the offer against each
 * concrete content type. Check runs again after a purchase and whenever gems change or a popup
 * closes, so the cell tracks the offer's state. The coins button sells in two ways: a direct
 * click, and the base class's hold-to-repeat Update, which calls the overridden
 * BuyCoinsButton_OnClick.
 */
using UnityEngine;

public class GUIBoosterCell : GUIMenuCell
{
	[SerializeField] private tk2dTextMesh nameLabel;
	[SerializeField] private tk2dTextMesh getButtonLabel;
	[SerializeField] private tk2dUIItem getButton;

	[SerializeField] private tk2dBaseSprite gemsButtonSprite;
	/// <summary>
	/// Sprite names put on gemsButtonSprite by Check, which picks one from the offer's CanBuy.
	/// </summary>
	[SpriteName("gemsButtonSprite"), SerializeField] private string enableButton;
	[SpriteName("gemsButtonSprite"), SerializeField] private string disableButton;

	/// <summary>
	/// Set only by Initialize with a non-null offer; Check and every handler read it, so none of
	/// them may run before Initialize.
	/// </summary>
	private ShopContent cachedShopContent;

	protected override void OnEnable()
	{
		base.OnEnable();
		// The base OnEnable has already added the hold handlers for buyCoinsButton. This click
		// handler is separate, so a plain tap also buys once.
		getButton.OnClick += GetButton_OnClick;
		StatisticsManager.OnGemsChanged += StatisticsManager_OnGemsChanged;
		buyCoinsButton.OnClick += BuyCoinsButton_OnClick;
        GUIPopup.OnHide += GUIPopup_OnHide;
    }



    protected override void OnDisable()
    {
		getButton.OnClick -= GetButton_OnClick;
		StatisticsManager.OnGemsChanged -= StatisticsManager_OnGemsChanged;
		buyCoinsButton.OnClick -= BuyCoinsButton_OnClick;
		GUIPopup.OnHide -= GUIPopup_OnHide;
		base.OnDisable();
	}

	public void Initialize(ShopContent shopContent)
	{
		if (shopContent != null)
		{
			cachedShopContent = shopContent;
			iconSprite.SetSprite(shopContent.IconName);
			labelDescription.text = shopContent.Description;

			// Hides every button until Check decides which one the offer type needs.
			StuffUtility.SetObjectActive(completeButton.gameObject, false);

            StuffUtility.SetObjectActive(getButton.gameObject, false);
            StuffUtility.SetObjectActive(buyCoinsButton.gameObject, false);
			StuffUtility.SetObjectActive(buyRealButton.gameObject, false);

			currencyIconSprite.SetSprite(GetCurrencySpriteName(CurrencyType.Gems));

			Check();
		}
	}

	public override void Check()
	{
		base.Check();

        // All four buttons are hidden again on each call, because the type branches below only
        // switch on what they need. Without this, a cell refreshed after a state change would keep
        // stale buttons.
        StuffUtility.SetObjectActive(buyCoinsButton.gameObject, false);
        StuffUtility.SetObjectActive(buyRealButton.gameObject, false);
        StuffUtility.SetObjectActive(completeButton.gameObject, false);
        StuffUtility.SetObjectActive(getButton.gameObject, false);

		// CanBuy only toggles the sprite and the button component's enabled flag. Whether the
		// button is visible is decided by the type branches.
		if (cachedShopContent.CanBuy)
		{
			gemsButtonSprite.SetSprite(enableButton);
			buyCoinsButton.enabled = true;
		}
		else
		{
			gemsButtonSprite.SetSprite(disableButton);
			buyCoinsButton.enabled = false;
		}

		// The type tests run in sequence rather than as an else-chain. Any branch whose type
		// matches runs, and a later branch overwrites button states set by an earlier one.
		GemsCurrencyShopContent gemsCurrencyShopContent = cachedShopContent as GemsCurrencyShopContent;
		if (gemsCurrencyShopContent != null)
		{
			StuffUtility.Clear(stringBuilder);
			stringBuilder.Append(gemsCurrencyShopContent.Name);
			// "%tag_number%" in the localized name is replaced with the shortened price, and the
			// plain price goes to the coins label.
			stringBuilder.Replace("%tag_number%", StuffUtility.GetShortNumber(gemsCurrencyShopContent.GemsPrice));
			nameLabel.text = stringBuilder.ToString();

			StuffUtility.Clear(stringBuilder);
			stringBuilder.Append(gemsCurrencyShopContent.Description);
			coinsPriceLabel.text = gemsCurrencyShopContent.GemsPrice.ToString();
			// Shows either the buy button or the complete marker, depending on whether the offer
			// was already bought.
			StuffUtility.SetObjectActive(buyCoinsButton.gameObject, !gemsCurrencyShopContent.IsBought);
			StuffUtility.SetObjectActive(completeButton.gameObject, gemsCurrencyShopContent.IsBought);
		}

        SocialContent socialContent = cachedShopContent as SocialContent;
		if (socialContent != null)
		{
			StuffUtility.Clear(stringBuilder);
			stringBuilder.Append(socialContent.Name);
			stringBuilder.Replace("%tag_number%", StuffUtility.GetShortNumber(socialContent.GemsCount));
			nameLabel.text = stringBuilder.ToString();

			// Social offers use only the get button, which is hidden once the offer is bought.
			StuffUtility.SetObjectActive(getButton.gameObject, !socialContent.IsBought);
		}

		ReputationChestContent reputationChestContent = cachedShopContent as ReputationChestContent;
		if (reputationChestContent != null)
		{
			StuffUtility.Clear(stringBuilder);
			stringBuilder.Append(reputationChestContent.Description);
			stringBuilder.Replace("%tag_number%", StuffUtility.GetShortNumber(reputationChestContent.ChestCoins));
			// Reputation chests always show the buy button. The description built here goes to
			// labelDescription further down.
			StuffUtility.SetObjectActive(buyCoinsButton.gameObject, true);
			StuffUtility.SetObjectActive(completeButton.gameObject, false);
		}

		OfferContent offerContent = cachedShopContent as OfferContent;
		if (offerContent != null)
		{
			nameLabel.text = offerContent.Name;

			StuffUtility.Clear(stringBuilder);
			stringBuilder.Append(offerContent.Description);
			StuffUtility.SetObjectActive(buyCoinsButton.gameObject, !offerContent.IsBought);
			StuffUtility.SetObjectActive(completeButton.gameObject, offerContent.IsBought);
		}

        GemsPack gemsPack = cachedShopContent as GemsPack;
        if (gemsPack != null && gemsPack.CachedBoosterStoreItem != null)
        {
			// The price text is copied only after the store item reports its data as received.
			// Until then the label keeps whatever it had.
			if(gemsPack.CachedBoosterStoreItem.IsDataReceived)
				BoosterStoreItem_OnPriceChanged(gemsPack.CachedBoosterStoreItem);
			// Coin-purchasable packs use the coins button, and all other packs use the real-money
			// button.
			if (gemsPack.CachedBoosterStoreItem.CanBuyForCoins)
			{
				StuffUtility.SetObjectActive(buyCoinsButton.gameObject, true);
			}
			else
			{
				StuffUtility.SetObjectActive(buyRealButton.gameObject, true);
			}
            StuffUtility.Clear(stringBuilder);
            stringBuilder.Append(gemsPack.Name);
            stringBuilder.Replace("%tag_number%", gemsPack.GemsCount.ToString());
            nameLabel.text = stringBuilder.ToString();

            StuffUtility.Clear(stringBuilder);
            stringBuilder.Append(gemsPack.Description);
            stringBuilder.Replace("%tag_number%", gemsPack.GemsCount.ToString());
            labelDescription.text = stringBuilder.ToString();
        }

		// Writes whatever text the last matching branch left in stringBuilder. For gem packs this
		// repeats the description already set above.
		labelDescription.text = stringBuilder.ToString();

		// Layout is recomputed at end of frame, after the price label text changed.
		CheckButton();
	}

	private void GetButton_OnClick()
	{
		// Taps are ignored while the cell is not visible.
		if (IsVisible)
		{
			Check();
			cachedShopContent.Buy(result =>
			{

			});
		}
	}

	protected override void BuyCoinsButton_OnClick()
	{
		if (IsVisible)
		{
            AudioManager.Instance.PlayAudioWithKey("buy");
            // Check runs only after the purchase result arrives, so the buttons and labels reflect
            // the new bought state.
            cachedShopContent.Buy(result =>
			{
				if (result == true)
				{
					Vector3 pos = buyRealButton.transform.position;
					pos.z = -15f;
					ParticleSystemManager.Instance.PlaySystemOnce("FX_Upgrade_buy_gem", pos, Quaternion.identity, null, TransformMode.World);
				}
				else
				{

				}
				Check();
			});
		}
	}

	protected override void BuyRealButton_OnClick()
    {
        if (IsVisible)
        {
            AudioManager.Instance.PlayAudioWithKey("buy");
            Check();

            // Check runs before the purchase result here. On success only the effect plays, and
            // the cell refreshes later through the gems or popup events.
            cachedShopContent.Buy(result =>
            {
                if (result == true)
                {
                    Vector3 pos = buyRealButton.transform.position;
                    pos.z = -15f;
                    ParticleSystemManager.Instance.PlaySystemOnce("FX_Upgrade_buy_cash", pos, Quaternion.identity, null, TransformMode.World);
                }
                else
                {

                }
            });
        }
    }

    /// <summary>
    /// Pushes the store item's localized price string into the price label.
    /// </summary>
    private void BoosterStoreItem_OnPriceChanged(StoreItem obj)
    {
        priceLabel.SetPrice(obj.PriceString, null, null);
        CustomDebug.Log("------- new price : " + obj.PriceString);
    }

    private void StatisticsManager_OnGemsChanged(float count)
	{
		Check();
	}

	private void GUIPopup_OnHide(GUIPopup obj)
	{
		Check();
	}
}
