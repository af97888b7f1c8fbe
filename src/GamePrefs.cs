/// <summary>
/// Groups string constants, one per key name, so changing a value changes every key built from it
/// and stops matching whatever was stored under the old text. Some names share one value:
/// WAS_FIRST_UPGRADE and WAS_FIRST_UPGRADE_KEY are both was_first_upgrade, and the same holds for
/// the other WAS_FIRST and WAS_TUTORIAL pairs and for the guns, rains, video and interstitial
/// counters, so either name reaches the same entry. Values ending in an underscore, such as
/// upgrade_level_, take a suffix; appending 3 gives upgrade_level_3. Because they are const, the
/// values are compiled into each caller.
/// </summary>
public struct GamePrefs
{
	public const string UNUSED_DANCERS_APPLICATION_VERSION = "unused_dancers_application_version";

	public const string UNUSED_STANDARD_DANCERS = "unused_standard_dancers";

	public const string UNUSED_FAT_DANCERS = "unused_fat_dancers";

	public const string UNUSED_IDEAL_DANCERS = "unused_ideal_dancers";

	public const string GENERATED_DANCERS = "generated_dancers";

	public const string DANCERS_STATES_BEFORE_UNIQUE = "dancer_states_before_unique";

	public const string LEVEL_STAGE = "level_stage";

	public const string LEVEL_STATE = "level_state";

	public const string LEVEL_DANCER_STATE = "level_dancer_state";

	public const string LEVEL_CURRENT_PROGRESS = "level_current_progress";

	public const string LEVEL_TOTAL_PROGRESS = "level_total_progress";

	public const string IS_BOSS_UNLOCKED = "is_boss_unlocked";

	public const string DANCER_TWERK_ANIMATION_SET_INDEX = "dancer_twerk_animation_set_index_";

	public const string COMPLETED_DAILY_GIFTS_SEQUENCES = "completed_daily_gifts_sequences";

	public const string CURRENT_DAILY_GIFT_NUMBER = "current_daily_gift_number";

	public const string LAST_DAILY_GIFT_DATE_KEY = "last_daily_gift_date";

	public const string LAST_GIFT_CHEST_DATE_KEY = "last_gift_chest_date";

	public const string APP_VERSION = "app_version";

	public const string MUSIC_KEY = "Music";

	public const string SOUNDS_KEY = "Sounds";

	public const string NO_ADS_KEY = "no_ads";

	public const string AD_PRIORITY_LIST = "ad_priority_list";

	public const string AD_PRIORITY_WEIGHTS = "ad_priority_weights";

	public const string ADDITIONAL_BOSS_TIME_KEY = "additional_boss_time";

	public const string X2_DAMAGE_KEY = "x2_damage";

	public const string X2_REPUTATION_KEY = "x2_reputation";

	public const string TOTAL_SESSIONS_COUNT = "total_sessions_count";

	public const string MAX_DAMAGE_PER_SEC = "max_damage_per_sec";

	public const string TOTAL_COINS_KEY = "total_coins";

	public const string COINS_KEY = "coins";

	public const string COINS_SPENT_KEY = "coins_spent";

	public const string TOTAL_GEMS_KEY = "total_gems";

	public const string GEMS_KEY = "gems";

	public const string TOTAL_PRESTIGE_KEY = "total_prestige";

	public const string PRESTIGE_KEY = "prestige";

	public const string KILLED_GIRLS_COUNT = "killed_girls_count";

	public const string KILLED_BOSSES_COUNT = "killed_bosses_count";

	public const string UPGRADE_LEVEL_PREFIX = "upgrade_level_";

	public const string UPGRADE_LEVEL_BEFORE_PROGRESS_RESET_PREFIX = "upgrade_level_before_progress_reset_";

	public const string BOOSTER_LEVEL_PREFIX = "booster_level_";

	public const string ACHIEVEMENT_LEVEL_PREFIX = "achievement_level_";

	public const string ACHIEVEMENT_PROGRESS_PREFIX = "achievement_progress_";

	public const string ACHIEVEMENT_REWARD_TAKEN_PREFIX = "achievement_reward_taken_";

	public const string UPGRADE_IS_NEW_PREFIX = "upgrade_is_new_";

	public const string UPGRADE_IS_OPEN_PREFIX = "upgrade_is_open_";

	public const string TUTORIAL_STEP_PASS = "tutorial_pass";

	public const string TUTORIAL_STEP_PASS_PREFIX = "tutorial_pass_";

	public const string FIRST_GAME_DATE_KEY = "first_game_date_key";

	public const string LAST_GAME_DATE_KEY = "last_game_date_key";

	public const string LAST_REWARD_DATE_KEY = "last_reward_date_key";

	public const string LAST_DOUBLE_CASH_DATE_KEY = "last_double_cash_date_key";

	public const string LAST_DOUBLE_CAT_CASH_DATE_KEY = "last_double_cat_cash_date_key";

	public const string LAST_GIFT_DATE_KEY = "last_gift_date_key";

	public const string LAST_GIFT_TYPE_KEY = "last_gift_type_key";

	public const string TOTAL_GIFT_COUNT_KEY = "total_gift_count_key";

	public const string LAST_VIDEO_AUTOTAP_DATE_KEY = "last_video_autotap_date_key";

	public const string LAST_VIDEO_MONEY_RAIN_DATE_KEY = "last_video_money_rain_date_key";

	public const string RATE_ITUNES_KEY = "rate_itunes_key";

	public const string INVITES_COUNT_KEY = "invites_count_key";

	public const string INVITES_GEMS_AVAILABLE = "invites_gems_available";

	public const string USER_SUBSCRIBE_KEY = "user_subscribe_key";

	public const string RATE_US_REJECTED_COUNT = "rate_us_rejected_count";

	public const string SUBSCRIBE_REJECTED_COUNT = "subscribe_rejected_count";

	public const string LAST_REWARD_LEVEL = "last_reward_level";

	public const string CHEST_COINS_KEY = "chest_coins_key";

	public const string FIRST_COINS_TAKEN_KEY = "first_coins_taken_key";

	public const string FIRST_GEMS_TAKEN_KEY = "first_gems_taken_key";

	public const string CASH_TIMER_PREFIX = "cash_timer_";

	public const string IS_ENEBLE_NOTIFICATION_KEY = "is_eneble_notification_key";

	public const string IS_FREE_BOOSTER_AVAILABLE = "is_free_booster_available";

	public const string LAST_BOOSTER_CURRENCY_SEQUENCE_STEP = "last_booster_currency_sequence_step";

	public const string LAST_BOOSTER_CURRENCY_SEQUENCE_DATE = "last_booster_currency_sequence_date";

	public const string IS_SHOP_CONTENT_BOUGHT_KEY = "is_shop_content_bought_";

	public const string PURCAHSES_FOR_GEMS_COUNT = "purchases_for_gems_count";

	public const string LAST_BOOSTER_DATE_KEY = "last_booster_date_key";

	public const string WAS_FIRST_UPGRADE = "was_first_upgrade";

	public const string WAS_TUTORIAL_PASSED = "was_tutorial_passed";

	public const string WAS_FIRST_SHOP_PURCHASE = "was_first_shop_purchase";

	public const string WAS_FIRST_VIDEO_FOR_BOOSTER_WATCHED = "was_first_video_for_booster_watched";

	public const string WAS_FIRST_GEMS_FOR_BOOSTER_SPENDED = "was_first_gems_for_booster_spended";

	public const string GUNS_BOUGHT_COUNT = "guns_bought_count";

	public const string RAINS_BOUGHT_COUNT = "rains_bought_count";

	public const string VIDEO_SHOWED_COUNT = "video_showed_count";

	public const string VIDEO_FULL_WATCHED_COUNT = "video_full_watched_count";

	public const string INTERSTITIAL_SHOWED_COUNT = "inverstitial_showed_count";

	public const string INTERSTITIAL_FULL_WATCHED_COUNT = "inverstitial_full_watched_count";

	public const string REWARD_OFFERS_COUNT = "reward_offers_count";

	public const string REWARD_OFFERS_ACCEPTED_COUNT = "reward_offers_accepted_count";

	public const string WAS_FIRST_UPGRADE_KEY = "was_first_upgrade";

	public const string WAS_TUTORIAL_PASSED_KEY = "was_tutorial_passed";

	public const string WAS_FIRST_SHOP_PURCHASE_KEY = "was_first_shop_purchase";

	public const string WAS_FIRST_MENU_PURCHASE_KEY = "was_first_menu_purchase";

	public const string WAS_FIRST_VIDEO_FOR_BOOSTER_WATCHED_KEY = "was_first_video_for_booster_watched";

	public const string WAS_FIRST_GEMS_FOR_BOOSTER_SPENDED_KEY = "was_first_gems_for_booster_spended";

	public const string WAS_FIRST_GEMS_PURCHASE_KEY = "was_first_purchase_gems";

	public const string GUNS_BOUGHT_COUNT_KEY = "guns_bought_count";

	public const string RAINS_BOUGHT_COUNT_KEY = "rains_bought_count";

	public const string REPUTATION_CHESTS_BOUGHT_COUNT_KEY = "reputation_chests_bought_count";

	public const string VIDEO_SHOWED_COUNT_KEY = "video_showed_count";

	public const string VIDEO_FULL_WATCHED_COUNT_KEY = "video_full_watched_count";

	public const string INTERSTITIAL_SHOWED_COUNT_KEY = "inverstitial_showed_count";

	public const string INTERSTITIAL_FULL_WATCED_COUNT_KEY = "inverstitial_full_watched_count";

	public const string FREE_GIFT_OPENED_COUNT_KEY = "free_gifts_opend_count";

	public const string ADS_GIFT_OPENED_COUNT_KEY = "ads_gifts_opened_count";

	public const string FREE_GIFTS_OPENED_PER_DAY_COUNT_KEY = "free_gifts_opened_per_day_count";

	public const string ADS_GIFTS_OPENED_PER_DAY_COUNT_KEY = "ads_gifts_opened_per_day_count";

	public const string LAST_GIFT_OPENED_DAY_KEY = "last_gift_opened_day";

	public const string LAST_REAL_UTC_DATE = "last_real_utc_date";

	public const string LAST_ACTIVE_SUBSCRIPTION = "last_active_subscription";

	public const string SUBSCRIPTION_WAS_ACTIVATED = "subscription_was_activated";

	public const string SUBSCRIPTION_REWARD_DATE = "subscribe_reward_date";

	public const string LAST_FOOLISH_SUBSCRIBE = "last_foolish_subscribe";

	public const string HOUSE_ELEMENT_LEVEL_PREFIX = "house_element_";

	public const string HOUSE_ELEMENT_IS_NEW_PREFIX = "house_element_is_new_";

	public const string MONEY_GUN_BOOSTERS_COUNT_KEY = "money_gun_boosters_count_key";

	public const string MONEY_RAIN_BOOSTERS_COUNT_KEY = "money_rain_boosters_count_key";

	public const string INCREASED_DAMAGE_BOOSTERS_COUNT_KEY = "increased_damage_boosters_count_key";

	public const string DOUBLE_DAMAGE_BOOSTER_DURATION = "double_damage_booster_duration";

	public const string IS_HOUSE_TUTORIAL_PASSED = "is_house_tutorial_passed";

	public const string IS_NEED_SPAWN_NEW_GIRLS = "is_need_spawn_new_girls";

	public const string IS_CAN_USED_TWERK_GIRLS = "is_can_used_twerk_girls";

	public const string IS_NEED_SHOW_DIAMOND_BUTTON = "is_need_show_diamond_button";

	public const string APPODEAL_SHOW_COUNT = "appodeal_show_count";

	public const string APPODEAL_BANNER_LOAD_COUNT = "appodeal_banner_load_count";

	public const string TOTAL_COMPLETED_LEVELS = "total_completed_levels";

	public const string TOTAL_VIDEO_SHOW_COUNT = "total_video_show_count";

	public const string TOTAL_INTERSTITIAL_SHOW_COUNT = "total_interstitial_show_count";

	public const string LEVEL_STEP_COMPLETED = "level_step_completed";

	public const string LAST_LIKES_COMMENTS_DATE = "last_likes_comments";

	public const string GENERATE_REMOTE_GROUP = "generate_remote_group";

	public const string INTERSTITIAL_BOSS_POPUP = "interstitial_boss_popup";

	public const string BOSS_RESULT_POPUPS_IN_CURRENT_SESSION = "boss_result_popups_in_current_session";

	public const string BOSS_RESULT_POPUPS_AFTER_PROGRESS_RESET = "boss_result_popups_after_progress_reset";

	public const string IS_NEED_SHOW_CROSS_PROMO = "is_need_show_cross_promo";

	public const string IS_NEED_SHOW_ADS = "is_need_show_ads";

	public const string LEVEL_FREE_CHEST_OPENED = "level_free_chest_opened";

	public const string FREE_CHEST_OPENED_COUNT = "free_chest_opened_count";

	public const string IS_FIRST_SUBSCRIBE_SHOWN = "is_first_subscribe_shown";

	public const string IS_FIRST_SUBSCRIBE_BOUGHT = "is_first_subscribe_bought";

	public const string IS_FIRST_FOOLISH_REWARD_RECEIVED = "is_first_foolish_reward_received";

	public const string IS_FIRST_SUBSCRIBE_TRIAL_CLICKED = "is_first_subscribe_trial_clicked";

	public const string TOTAL_MINUTES_INGAME = "total_minutes_ingame";
}
