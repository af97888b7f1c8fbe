// Stand-in for the Unity engine's social platform types: the signed-in player and a leaderboard's time span.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public enum TimeScope
    {
        Today,
        Week,
        AllTime
    }
}
