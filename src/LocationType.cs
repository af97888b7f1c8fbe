/// <summary>
/// Six locations from Slum to House, with None as the default 0.
/// </summary>
public enum LocationType
{
	None,
	Slum,
	Discoclub,
	Street,
	Club,
	Hills,
	House
}
