/// <summary>
/// Content kinds Upgrade, House, Booster and Achievements; None is 0.
/// </summary>
public enum ShowedContentType
{
	None,
	Upgrade,
	House,
	Booster,
	Achievements
}
