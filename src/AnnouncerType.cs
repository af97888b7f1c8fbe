/// <summary>
/// The single announcers of GameScreen.AnnouncerInfo.
/// </summary>
public enum AnnouncerType
{
	None,
	NewLevel,
	NewLocation,
	MakeItRain,
	Shoot
}
