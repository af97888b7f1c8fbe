/// <summary>
/// Reward kinds from Coins to DoubleDamage; None is 0.
/// </summary>
public enum RewardType
{
	None,
	Coins,
	Gems,
	MoneyGun,
	MoneyRain,
	GoldenBucks,
	DoubleDamage
}
