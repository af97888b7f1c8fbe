/// <summary>
/// How a booster is paid for. Free is 0, the type a BoosterChecker starts with.
/// </summary>
public enum BoosterCurrencyType
{
	Free,
	Earned,
	Video,
	Gems,
	Sharing,
	Invite,
	RateUs,
	Timer,
	Cooldown
}
