/// <summary>
/// String keys for cash entries. gift_delay, autotap_duration and money_rain_duration are the same
/// strings as in ShopContentKeys, and the last two also appear in UpgradeKeys, so these key sets
/// match on those entries.
/// </summary>
public class CashKeys
{
    public const string SINGLE_RECORDING = "single_recording";
    public const string ALBUM_RECORDING = "album_recording";
    public const string CLIP_REMOTE = "clip_remote";
    public const string PLATINUM_ALBUM_RECORDING = "platinum_album_recording";
    public const string CONCERT_PLAY = "concert_play";
    public const string SHOES_BRAND_RELEASE = "shoes_brand_release";
    public const string CLOTHING_BRAND_RELEASE = "clothing_brand_release";
    public const string GIFT_DELAY = "gift_delay";
    public const string AUTOTAP_DURATION = "autotap_duration";
    public const string MONEY_RAIN_DURATION = "money_rain_duration";
}
