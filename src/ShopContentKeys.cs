/// <summary>
/// String IDs of shop entries, covering gameplay upgrades, gem purchases and a video reward.
/// </summary>
public class ShopContentKeys
{
    //game play
    public const string AUTOTAP_DURATION = "autotap_duration";
    public const string AUTOTAP_DAMAGE = "autotap_damage";
    public const string MONEY_RAIN_DURATION = "money_rain_duration";
    public const string MONEY_RAIN_DAMAGE = "money_rain_damage";
    public const string GOLDEN_BUCKS_CRITICAL_CHANCE = "golden_bucks_critical_chance";
    public const string INCREASED_DAMAGE_DURATION = "increased_damage_duration";
    public const string INCREASED_CASH_DURATION = "increased_cash_duration";

    //gems
    public const string BOOSTERS_PACK = "boosters_pack";
    public const string DOUBLE_CASH = "double_cash";
    public const string DOUBLE_DAMAGE = "double_damage";
    public const string REPUTATION_CHEST = "reputation_chest";
    public const string AUTOTAP = "autotap";
    public const string MONEY_RAIN = "money_rain";
    public const string GEMS_SINGLE = "gems_single";
    public const string GEMS_PILE = "gems_pile";
    public const string GEMS_BAG = "gems_bag";
    public const string GEMS_CHEST = "gems_chest";
    public const string GEMS_MOUNTAIN = "gems_mountain";
    public const string GEMS_MAX = "gems_max";
    public const string GEMS_INVITE = "gems_invite";
    public const string GEMS_INST = "gems_inst";
    public const string NO_ADS = "no_ads";

    public const string ADDITIONAL_BOSS_TIME = "additional_boss_time";
    //video content
    public const string GIFT_DELAY = "gift_delay";
}
