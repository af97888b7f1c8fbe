/// <summary>
/// Names of particle effects, each value prefixed FX_ and grouped by where the effect appears:
/// scenes, the rapper, dancers, bosses, boosters, popups, tap indicators, menus and progress bars.
/// The value is the name that gets matched, so it has to equal the effect name exactly, including
/// case, spaces and suffixes. Several constants share one value and therefore select the same
/// effect.
/// </summary>
public class ParticleSystemKeys
{
    //hills
    public const string CLUB_LAMPS = "FX_Club_scene_lamp";
    /// <summary>
    /// Scene effects. The group is headed hills, but the values name the club, the disco club, the
    /// hills and the slum.
    /// </summary>
    public const string DISCOCLUB_BALLS = "FX_Discoclub_shine_disco_ball";
    public const string HILLS_STARS = "FX_Hills_stars";
    public const string SLUM_SMOKE = "FX_Slum_smoke";

    //rapper
    public const string RAPPER_MONEY_FIRE_SPARKLES = "FX_Rapper_money_fire_sparkles";
    /// <summary>
    /// Low, medium and high variants of one money fire effect, differing only in suffix.
    /// </summary>
    public const string RAPPER_MONEY_FIRE_LOW = "FX_Rapper_money_fire_low";
    public const string RAPPER_MONEY_FIRE_MEDIUM = "FX_Rapper_money_fire_medium";
    public const string RAPPER_MONEY_FIRE_HIGH = "FX_Rapper_money_fire_high";
    public const string RAPPER_MONEY_FIRE_SMOKE = "FX_Money_fire_smoke";
    public const string RAPPER_HAND_FIRE_EFFECT = "FX_Money_fire";
    /// <summary>
    /// ELBOW and SHOULDER share one value, so both select the elbow smoke effect.
    /// </summary>
    public const string RAPPER_MONEY_FIRE_ELBOW_EFFECT = "FX_Money_fire_elbow_smoke";
    public const string RAPPER_MONEY_FIRE_SHOULDER_EFFECT = "FX_Money_fire_elbow_smoke";
    public const string RAPPER_MONEY_SMOKE = "FX_Money_smoke";
    public const string RAPPER_MONEY_FIRE_SMOKE_BIG_SHINE = "FX_Money_fire_smoke_big_shine";
    public const string RAPPER_MONEY_FIRE_BIG_SHINE = "FX_Money_fire_big_shine";
	
    /// <summary>
    /// Five numbered low throw variants with suffixes 01 to 05. The unnumbered LOW, MEDIUM and HIGH
    /// below are separate names.
    /// </summary>
    public const string RAPPER_MONEY_THROW_1_LOW_01 = "FX_Rapper_money_throw_01_low_01";
    public const string RAPPER_MONEY_THROW_1_LOW_02 = "FX_Rapper_money_throw_01_low_02";
    public const string RAPPER_MONEY_THROW_1_LOW_03 = "FX_Rapper_money_throw_01_low_03";
    public const string RAPPER_MONEY_THROW_1_LOW_04 = "FX_Rapper_money_throw_01_low_04";
    public const string RAPPER_MONEY_THROW_1_LOW_05 = "FX_Rapper_money_throw_01_low_05";

    public const string RAPPER_MONEY_THROW_1_LOW = "FX_Rapper_money_throw_01_low";
    public const string RAPPER_MONEY_THROW_1_MEDIUM = "FX_Rapper_money_throw_01_medium";
    public const string RAPPER_MONEY_THROW_1_HIGH = "FX_Rapper_money_throw_01_high";


    /// <summary>
    /// Gold counterparts of the throw names above, with gold inserted after money and the same
    /// numbering.
    /// </summary>
    public const string RAPPER_MONEY_GOLD_THROW_1_LOW_01 = "FX_Rapper_money_gold_throw_01_low_01";
    public const string RAPPER_MONEY_GOLD_THROW_1_LOW_02 = "FX_Rapper_money_gold_throw_01_low_02";
    public const string RAPPER_MONEY_GOLD_THROW_1_LOW_03 = "FX_Rapper_money_gold_throw_01_low_03";
    public const string RAPPER_MONEY_GOLD_THROW_1_LOW_04 = "FX_Rapper_money_gold_throw_01_low_04";
    public const string RAPPER_MONEY_GOLD_THROW_1_LOW_05 = "FX_Rapper_money_gold_throw_01_low_05";

    public const string RAPPER_MONEY_GOLD_THROW_1_LOW = "FX_Rapper_money_gold_throw_01_low";
    public const string RAPPER_MONEY_GOLD_THROW_1_MEDIUM = "FX_Rapper_money_gold_throw_01_medium";
    public const string RAPPER_MONEY_GOLD_THROW_1_HIGH = "FX_Rapper_money_gold_throw_01_high";

    /// <summary>
    /// RAPPER_UPGRADE names a buy effect. The six slot effects match the rapper slots in
    /// UpgradeKeys: outerwear, pants, headwear, shoes, accessories and face.
    /// </summary>
    public const string RAPPER_UPGRADE = "FX_Buy_character";
    public const string RAPPER_UPGRADE_ACCESSORIES = "FX_Character_upgrade_accessories";
    public const string RAPPER_UPGRADE_FACE = "FX_Character_upgrade_face";
    public const string RAPPER_UPGRADE_HEADWEAR = "FX_Character_upgrade_headwear";
    public const string RAPPER_UPGRADE_OUTERWEAR = "FX_Character_upgrade_outerwear";
    public const string RAPPER_UPGRADE_PANTS = "FX_Character_upgrade_pants";
    public const string RAPPER_UPGRADE_SHOES = "FX_Character_upgrade_shoes";

    //dancer
    public const string DANCER_APPEAR_DUST = "FX_Dancer_dust_appear";
    public const string DANCER_MILEY_DISAPPER_DUST = "FX_Dancer_dust_dead_ball";
    public const string DANCER_DEATH_DUST = "FX_Dancer_dust_dead";
    public const string DANCER_DEATH_DUST_GEMS = "FX_Dancer_dust_dead_gems";
    public const string DANCER_DEATH_DUST_GEMS_BOSS = "FX_Dancer_dust_dead_boss";
    /// <summary>
    /// The two fatigue keys share FX_Dancer_Heart and the two music fatigue keys share
    /// FX_Dancer_Music, so each pair shows one effect.
    /// </summary>
    public const string DANCER_FIRST_FATIGUE = "FX_Dancer_Heart";
    public const string DANCER_SECOND_FATIGUE = "FX_Dancer_Heart";
    public const string DANCER_FIRST_MUSIC_FATIGUE = "FX_Dancer_Music";
    public const string DANCER_SECOND_MUSIC_FATIGUE = "FX_Dancer_Music";

    //boss
    public const string HOTDOG_DEATH_EFFECT = "FX_HotDog_crumbs";
    public const string BORAT_DEATH_EFFECT = "FX_Borat_scraps";

    //boosters
    public const string BOOSTER_MONEY_RAIN_SHINE = "FX_Money_rain_shine_new (1)";
    public const string BOOSTER_MONEY_RAIN_1 = "FX_Rapper_money_rain_01";
    public const string BOOSTER_MONEY_GUN_1 = "FX_Rapper_money_gun_01";

    //chest
    public const string CHEST_OPEN_GEMS = "FX_Chest_open_gems";

    //flying objects
    public const string GEMS_FLY = "FX_Gems_fly";
    public const string STARS_FLY = "FX_Stars_fly";
    public const string UPGRADE_BUY_CASH = "FX_Upgrade_buy_cash";
    public const string UPGRADE_BUY_STARS = "FX_Upgrade_buy_stars";
    public const string UPGRADE_BUY_GEMS = "FX_Upgrade_buy_gem";
    public const string UPGRADE_BY_PRESTIGE = "FX_Prestige_token_receiving";

    //proposals
    public const string PROPOSAL_GIFT_IDLE = "FX_Proposals_gift_idle";

    //popups
    public const string POPUP_ANNOUNCER = "FX_Popup_announcer";
    public const string POPUP_SHINE_IDLE = "FX_Popup_shine_idle";
    /// <summary>
    /// Same value as WATCH_VIDEO_SHINE further down, so both keys show one effect.
    /// </summary>
    public const string POPUP_WATCH_VIDEO_TV = "FX_Popup_WatchVideo_shine";

    //indicators
    public const string TAP = "FX_Tap";
    public const string TAP_YELLOW = "FX_Tap_yellow";
    public const string RAGE_TAP = "FX_Rage_full";

    public const string TAP_RAGE = "FX_Tap_rage";
    public const string TAP_YELLOW_RAGE = "FX_Tap_yellow_rage";
    public const string FINGER_HOLD = "FX_Finger_hold";

    //menu
    public const string ENLISTMENT_STARS = "FX_Enlistment_stars";
    public const string ENLISTMENT_GEMS = "FX_Enlistment_gems";
    public const string BUTTON_SHINE_STARS = "FX_Button_shine_stars";

    //character
    public const string PROGRESS_BAR_TAP_1 = "FX_Progres_bar_tap_cell1";
    public const string PROGRESS_BAR_TAP_2 = "FX_Progres_bar_tap_cell2";
    public const string PROGRESS_BAR_TAP_3 = "FX_Progres_bar_tap_cell3";
    public const string PROGRESS_BAR_TAP_4 = "FX_Progres_bar_tap_cell4";

    public const string PROGRESS_BAR_YELLOW_TAP_1 = "FX_Progres_bar_yellow_tap_cell1";
    public const string PROGRESS_BAR_YELLOW_TAP_2 = "FX_Progres_bar_yellow_tap_cell2";
    public const string PROGRESS_BAR_YELLOW_TAP_3 = "FX_Progres_bar_yellow_tap_cell3";
    public const string PROGRESS_BAR_YELLOW_TAP_4 = "FX_Progres_bar_yellow_tap_cell4";

    public const string LEVEL_UP = "FX_Level_up";

    public const string SHINE_MINI_BANK = "FX_Popup_shine_mini_bank";

    public const string TUTORIAL_TRAIL = "FX_Tutorial_trail";
    public const string LEVEL_UP_FULL = "FX_Level_up_full";
    public const string PROGRESS_BAR_FULL = "FX_Progres_bar_tap_full";

    public const string POPUP_REWARD_SHINE_ICON = "FX_Popup_reward_shine_icon";
    public const string POPUP_REWARD_SHINE_TAPE = "FX_Popup_reward_shine_tape";

    /// <summary>
    /// Loop variants exist only for cell 4, in plain and yellow.
    /// </summary>
    public const string PROGRESS_BAR_TAP_LOOP = "FX_Progres_bar_tap_loop_cell4";
    public const string PROGRESS_BAR_YELLOW_TAP_LOOP_4 = "FX_Progres_bar_yellow_tap_loop_cell4";
    /// <summary>
    /// Daily gift effects for gems, stars, the icon shine, boosts and the boosts popup.
    /// </summary>
    public const string DAILYGIFT_GEMS = "FX_DailyGift_gems";
    public const string DAILYGIFT_STARS = "FX_DailyGift_stars";
    public const string DAILYGIFT_SHINE_ICON = "FX_DailyGift_shine_icon";
    public const string DAILYGIFT_BOOSTS = "FX_DailyGift_boosts";
    public const string DAILYGIFT_BOOSTS_POPUP = "FX_DailyGift_boosts_popup";

    public const string WATCH_VIDEO_SHINE = "FX_Popup_WatchVideo_shine";

    //photo
    public const string SHINE_PHOTO = "FX_Shine_foto";

    //boss popups
    public const string POPUP_SHINE_BIG_IDLE = "FX_Popup_shine_big_idle";
    public const string POPUP_SHINE_IDLE_BOSS = "FX_Popup_shine_idle_boss";
    public const string BOSS_BOOSTER_SHINE = "FX_Boss_booster_shine";
    public const string CAT_MONEY_THROW = "FX_Cat_money_throw";
    public const string BOSS_POPUP_CHEST_OPEN = "FX_Popup_Chest_open";
    public const string BOSS_POPUP_CHEST_OPEN_FINISH = "FX_Popup_Chest_open_finish";
    public const string POPUP_RESULT_WIN_CONFETTI = "FX_Popup_result_win_confetti";
    public const string POPUP_SHIN_BIG_SQUARE = "FX_Popup_shine_big_square";
}
