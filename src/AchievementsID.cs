/// <summary>
/// The platform's achievement ids, reported when an achievement reaches its first level.
/// </summary>
public class AchievementsID
{
    /// <summary>
    /// The constants share their names with those in AchievementKeys, but their strings differ.
    /// Each string is the platform's own id, so changing one would report the achievement under an
    /// id the platform may not know.
    /// </summary>
    public const string TAP = "achievement_tap";
    public const string REPUTATION = "achievement_reputation";
    public const string MONEY_SPEND = "achievement_money_spend";
    public const string STANDARD_VICTORY = "achievement_standard_victory";
    public const string BOSS_VICTORY = "achievement_boss_victory";
    public const string FUNNY_VICTORY = "achievement_funny_victory";
    public const string CLOTHES_UPGRADE = "achievement_clothes_upgrade";
    public const string MONEY_UPGRADE = "achievement_money_upgrade";
    public const string MONEYGUN_COUNT = "achievement_moneygun_count";
    /// <summary>
    /// Unlike AchievementKeys.MONEYRAIN_COUNT, this id has no trailing underscore.
    /// </summary>
    public const string MONEYRAIN_COUNT = "achievement_moneyrain_count";
    public const string FULL_CLOTHES_UPGRADE = "achievement_full_clothes_upgrade";
    public const string MONEY_DENOMINATION_UPGRADE = "achievement_money_denomination_upgrade";
    public const string LOCATION_OPENING = "achievement_location_opening";
    public const string REPUTATION_CHEST = "achievement_reputation_chest";
}
