/// <summary>
/// String keys for upgrades: six rapper clothing slots, denomination, money count, critical damage
/// and seven booster upgrades.
/// </summary>
public class UpgradeKeys
{
    public const string RAPPER_OUTERWEAR = "rapper_outerwear";
    public const string RAPPER_PANTS = "rapper_pants";
    public const string RAPPER_HEADWEAR = "rapper_headwear";
    public const string RAPPER_SHOES = "rapper_shoes";
    public const string RAPPER_ACCESSORIES = "rapper_accessories";
    public const string RAPPER_FACE = "rapper_face";
    public const string DENOMINATION = "denomination";
    public const string MONEY_COUNT = "money_count";
    public const string CRITICAL_DAMAGE = "critical_damage";
    /// <summary>
    /// From here on the values equal the gameplay entries in ShopContentKeys; autotap_duration and
    /// money_rain_duration also appear in CashKeys.
    /// </summary>
    public const string AUTOTAP_DURATION = "autotap_duration";
    public const string AUTOTAP_DAMAGE = "autotap_damage";
    public const string MONEY_RAIN_DURATION = "money_rain_duration";
    public const string MONEY_RAIN_DAMAGE = "money_rain_damage";
    public const string GOLDEN_BUCKS_CRITICAL_CHANCE = "golden_bucks_critical_chance";
    public const string INCREASED_DAMAGE_DURATION = "increased_damage_duration";
    public const string INCREASED_CASH_DURATION = "increased_cash_duration";
}
