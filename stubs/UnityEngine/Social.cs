// Stand-in for the Unity engine's social platform interfaces: the signed-in player.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
