/// <summary>
/// Leaderboard periods; Daily is 0, the default for an unset field.
/// </summary>
public enum LLLeaderboardTimeSpan
{
	Daily,
	Weekly,
	AllTime
}
