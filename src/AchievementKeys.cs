/// <summary>
/// Achievement keys, as AchievementManager looks them up (the money rain key ends with an
/// underscore). Progress and levels are stored under these keys, so they must not change.
/// </summary>
public class AchievementKeys
{
    public const string TAP = "tap_achievement";
    public const string REPUTATION = "reputation_achievement";
    public const string MONEY_SPEND = "money_spend_achievement";
    public const string STANDARD_VICTORY = "standard_victory_achievement";
    public const string BOSS_VICTORY = "boss_victory_achievement";
    public const string FUNNY_VICTORY = "funny_victory_achievement";
    public const string CLOTHES_UPGRADE = "clothes_upgrade_achievement";
    public const string MONEY_UPGRADE = "money_upgrade_achievement";
    public const string MONEYGUN_COUNT = "moneygun_count_achievement";
    public const string MONEYRAIN_COUNT = "moneyrain_count_achievement_";
    public const string FULL_CLOTHES_UPGRADE = "full_clothes_upgrade_achievement";
    public const string MONEY_DENOMINATION_UPGRADE = "money_denomination_upgrade_achievement";
    public const string LOCATION_OPENING = "location_opening_achievement";
    public const string REPUTATION_CHEST = "reputation_chest_achievement";
}
