// Stand-in for the Unity engine's namespaces that only `using` lines in the game name
// (UnityEngine.Events, UnityEngine.UI, UnityEngine.SceneManagement).
namespace UnityEngine.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>Nothing in the game draws with the engine's UI: this namespace only answers its using lines.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}
