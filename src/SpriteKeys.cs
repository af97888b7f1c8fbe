/// <summary>
/// Sprite names in pairs: a basic name and a golden-money name with a yellow suffix, for the rage
/// bar, its line and the cash icon.
/// </summary>
public class SpriteKeys
{
    public const string BASIC_RAGE_BAR_NAME = "rage_progress_bar";
    public const string GOLDEN_MONEY_BOOSTER_RAGE_BAR_NAME = "rage_progress_bar_yellow";

    public const string BASIC_RAGE_STICK_NAME = "progress_bar_line";
    public const string GOLDEN_MONEY_BOOSTER_RAGE_STICK_NAME = "progress_bar_line_yellow";

    public const string BASIC_CASH_SPRITE_NAME = "icon_dollar";
    public const string GOLDEN_MONEY_CASH_SPRITE_NAME = "icon_dollar_yellow";
}
