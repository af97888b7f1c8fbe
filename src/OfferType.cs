/// <summary>
/// Offer kinds; NoAds is 0, so an unset field reads as NoAds.
/// </summary>
public enum OfferType
{
	NoAds,
	BossTime,
	X2Reputatuion,
	X2Damage,
	GemPack,
	Subscription
}
