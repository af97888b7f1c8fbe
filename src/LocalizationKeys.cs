/// <summary>
/// Dot-separated localization key strings grouped by screen. The value, not the constant name, is
/// the key text, so each value has to match the localization data exactly.
/// </summary>
public class LocalizationKeys
{
    /// <summary>
    /// BUTTON_SOUND and BUTTON_MUSIC hold different strings from SOUND_BUTTON and MUSIC_BUTTON
    /// below, so the two pairs are separate keys.
    /// </summary>
    public const string BUTTON_MUSIC = "ui.button.music";
    public const string BUTTON_SOUND = "ui.button.sound";
    public const string LABEL_ON = "ui.label.on";
    public const string LABEL_OFF = "ui.label.off";
    public const string MENU_HEADER_ACHIEVEMENTS = "ui.menu.header.achievements";
    public const string MENU_HEADER_HOUSE = "ui.menu.header.house";
    public const string MENU_HEADER_CHARACTER_UPGRADE = "ui.menu.header.character.upgrade";
    public const string MENU_HEADER_BOOSTERS = "ui.menu.header.boosters";
    public const string MENU_HEADER_SETTINGS = "ui.menu.header.settings";
    public const string ACHIEVEMENT_REWARD_LABEL_PREFIX = "ui.achievement.reward.label.prefix";

    //settings
    public const string SOUND_BUTTON = "ui.sound.button";
    public const string MUSIC_BUTTON = "ui.music.button";
    public const string VIBRATION_BUTTON = "ui.vibration.button";

	////invite
    public const string INVITE_POPUP_MESSAGE = "ui.invite.popup.invite.message";
	////reward
    public const string REWARD_POPUP_MESSAGE = "ui.reward.popup.message.coins";

    //shareing
    public const string SHARE_APP_TEXT = "share.app.text";

    //result messages
    public const string UI_MESSAGE_POPUP_HEADER_ERROR = "ui.message.popup.header.error";

    /// <summary>
    /// Value strings such as ui.message.popup.decs.no.internet are spelled differently from their
    /// constant names, and lookups go by the value.
    /// </summary>
    public const string UI_MESSAGE_POPUP_DESC_NO_INTERNET = "ui.message.popup.decs.no.internet";
    public const string UI_MESSAGE_POPUP_DESC_NO_VIDEO = "ui.message.popup.decs.no.video";
    public const string UI_MESSAGE_POPUP_DESC_TIME_WARNING = "ui.message.popup.decs.time.warning";
    public const string UI_MESSAGE_POPUP_HESDER_TIME_WARNING = "ui.message.popup.header.time.warning";
    public const string UI_MESSAGE_POPUP_DESC_REQUEST_ERROR = "ui.message.popup.decs.request.error";
    public const string UI_CASH_IN_HOUR = "ui.cash.in.hour";
    public const string UI_MONEY_IN_MIN = "ui.money.in.min";
    public const string UI_UPDATE_LEVEL = "ui.update.level";
    public const string UI_RESTORE_PROGRESS_POPUP_LEVEL = "ui.restore.progress.popup.level";
    public const string UI_RESTORE_PROGRESS_POPUP_HOUSE_LEVEL = "ui.restore.progress.popup.house.level";
    /// <summary>
    /// UI_SUBSCRIBE_POPUP_LEVEL and UI_BOSSTIME_POPUP_LEVEL hold keys ending in .message, not
    /// .level.
    /// </summary>
    public const string UI_SUBSCRIBE_POPUP_LEVEL = "ui.subscribe.popup.message";
    public const string UI_FREE_GEMS_POPUP_MESSAGE = "ui.free.gems.popup.message";
    public const string UI_BOSSTIME_POPUP_LEVEL = "ui.bosstime.popup.message";
    public const string UI_BUTTON_FREE_LABEL = "ui.menu.button.free";
    public const string UI_POPUP_GET_INST_BOOSTER_MESSAGE = "ui.popup.get.inst.booster.message";
    public const string UI_POPUP_GET_INVITE_BOOSTER_MESSAGE = "ui.popup.get.invite.booster.message";
    public const string UI_BOSS_DISABLE_FIGNT_LABEL = "ui.boss.disable.fight.label";
    public const string UI_BOSS_FIGNT_LABEL = "ui.boss.fight.label";
    /// <summary>
    /// These two values start with ui.subscibe, while UI_SUBSCRIBE_POPUP_LEVEL uses ui.subscribe,
    /// so they sit under a different prefix.
    /// </summary>
    public const string UI_SUBSCRIBE_POPUP_SUBSCTIBE_BUTTON = "ui.subscibe.popup.subscribe.button";
    public const string UI_SUBSCRIBE_POPUP_INVITE_BUTTON = "ui.subscibe.popup.invite.button";
    public const string UI_REWARD_POPUP_YOU_EARNED = "ui.reward.popup.you.earned";
}
