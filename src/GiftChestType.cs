/// <summary>
/// Gift chest sources Subscribe, Sharing, Ad and RateUs; None is 0.
/// </summary>
public enum GiftChestType
{
	None,
	Subscribe,
	Sharing,
	Ad,
	RateUs
}
