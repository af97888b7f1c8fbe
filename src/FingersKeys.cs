/*
 * Groups string constants with no state or behaviour. Because they are const, their values are
 * copied into callers at compile time, so changing one means rebuilding whatever uses it.
 */
using UnityEngine;

public class FingersKeys
{
    public const string UPGRADE_BUTTON_FINGER = "upgrade_button_finger";
    public const string DENOMINATION_UPGRADE_BUTTON_FINGER = "denomination_upgrade_button_finger";
    public const string CASH_FLOW_UPGRADE_BUTTON_FINGER = "cash_upgrade_button_finger";
    public const string CASH_UPGRADE_BUTTON_FINGER = "cash_button_finger";
    public const string TAP_FINGER = "tap_finger";
    public const string SWIPE_FINGER = "swipe_finger";
    public const string HOLD_FINGER = "hold_finger";
    public const string HOUSE_BUTTON_FINGER = "house_button_finger";
    public const string HOUSE_RESET_BUTTON_FINGER = "house_reset_button_finger";
    public const string HOUSE_POPUP_BUTTON_FINGER = "house_popup_button_finger";
    public const string HOUSE_UPGRADE_BUTTON_FINGER = "house_upgrade_button_finger";
}
