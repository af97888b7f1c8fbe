/*
 * Leaderboard query settings: view type, Unity TimeScope and row count.
 */
using UnityEngine.SocialPlatforms;

public struct LeaderboardConfiguration
{
	public LLLeaderboardType leaderboardType;

	public TimeScope timeScope;

	public int rowCount;
}
