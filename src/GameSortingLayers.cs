/// <summary>
/// Collects fourteen layer names as string constants, from Background, Ground and Dancers up to the
/// GUI screen and popup layers, each of those two with Under and Upper variants. Values such as
/// Ground_Under are case-sensitive strings, so they must be spelled exactly.
/// </summary>
public struct GameSortingLayers
{
	public const string BACKGROUND = "Background";

	public const string DEFAULT = "Default";

	public const string RAPPER = "Rapper";

	public const string GROUND_UNDER = "Ground_Under";

	public const string GROUND = "Ground";

	public const string DANCERS = "Dancers";

	public const string DANCERS_UPPER = "Dancers_Upper";

	public const string UI = "UI";

	public const string GUI_SCREEN_UNDER = "GUI_Screen_Under";

	public const string GUI_SCREEN = "GUI_Screen";

	public const string GUI_SCREEN_UPPER = "GUI_Screen_Upper";

	public const string GUI_POPUP_UNDER = "GUI_Popup_Under";

	public const string GUI_POPUP = "GUI_Popup";

	public const string GUI_POPUP_UPPER = "GUI_Popup_Upper";
}
