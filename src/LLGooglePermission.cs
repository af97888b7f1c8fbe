/// <summary>
/// Permission kinds Profile, DriveAppFolder and GamesLite; Profile is 0.
/// </summary>
public enum LLGooglePermission
{
	Profile,
	DriveAppFolder,
	GamesLite
}
