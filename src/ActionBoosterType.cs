/// <summary>
/// None is 0, no booster. The names are stored as prefs keys (Booster.IsEarnedOnChest), so renaming
/// a value drops what was saved under it.
/// </summary>
public enum ActionBoosterType
{
	None = 0,
	Autotap,
	MoneyRain,
	GoldenBucks,
	CriticalDamage,
	IncreasedCash
}
