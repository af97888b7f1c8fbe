/// <summary>
/// The announcers GameScreen shows over the play field. The values are stored in its inspector list,
/// so members keep their order.
/// </summary>
public enum AnnouncerCompositeType
{
	None,
	NewLevel,
	NewLocation,
	MakeItRain,
	Shoot,
	Tap,
	Swipe,
	TapToStart
}
