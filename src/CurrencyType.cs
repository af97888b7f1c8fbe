/// <summary>
/// Two currencies; Coins is 0, so an unset field reads as Coins.
/// </summary>
public enum CurrencyType
{
	Coins,
	Gems
}
