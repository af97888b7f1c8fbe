/// <summary>
/// Pairs a promo URL with whether it is a Like or a Comment promo.
/// </summary>
public struct LLPromoFetcherUnit
{
	public string promoURL;

	public LLPromoType promoType;
}
