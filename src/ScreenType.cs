/// <summary>
/// Screen kinds Menu, Game, Pause and DailyGift; None is 0.
/// </summary>
public enum ScreenType
{
	None,
	Menu,
	Game,
	Pause,
	DailyGift
}
