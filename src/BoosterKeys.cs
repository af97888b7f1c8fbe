/// <summary>
/// Booster keys, one per ActionBoosterType but None. ProgressSetter copies "booster_level_" plus
/// each of these public constants, so renaming a value loses the level saved under it.
/// </summary>
public class BoosterKeys
{
    public const string AUTOTAP = "autotap";
    public const string MONEY_RAIN = "money_rain";
    public const string GOLDEN_BUCKS = "golden_bucks";
    public const string CRITICAL_DAMAGE = "critical_damage";
    public const string INCREASED_CASH = "increased_cash";
}
