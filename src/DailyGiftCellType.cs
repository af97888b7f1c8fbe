/// <summary>
/// Daily gift cell contents: coin or gem amounts of several sizes, or one of three other rewards;
/// None is 0.
/// </summary>
public enum DailyGiftCellType
{
	None,
	CoinsSmall,
	CoinsLarge,
	GemsSmall,
	GemsMedium,
	GemsLarge,
	IncreasedDamage,
	MoneyRain,
	MoneyGun
}
