/// <summary>
/// Leaderboard views; CurrentPlayer is 0, the default for an unset field.
/// </summary>
public enum LLLeaderboardType
{
	CurrentPlayer,
	Centered,
	Top
}
