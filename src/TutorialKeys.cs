/// <summary>
/// Static class of string constants that name tutorial steps, from first_cat through swipe and tap
/// to house.
/// </summary>
public static class TutorialKeys
{
	public const string FIRST_CAT = "first_cat";

	public const string SWIPE = "swipe";

	public const string TAP = "tap";

	public const string GREEN_UPGRADE = "green_upgrade";

	public const string CHARACTER_UPGRADE = "character_upgrade";

	public const string HOUSE = "house";
}
