/// <summary>
/// Game modes Twerk and House, with None as the default 0.
/// </summary>
public enum GameType
{
	None,
	Twerk,
	House
}
