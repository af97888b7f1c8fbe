/// <summary>
/// Load progress; NotLoaded is 0, so an unset field reads as NotLoaded.
/// </summary>
public enum TextureState
{
	NotLoaded,
	Loading,
	Loaded
}
