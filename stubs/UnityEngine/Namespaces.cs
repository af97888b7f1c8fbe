// Stand-in for the Unity engine's event delegates; also the namespaces that only `using` lines in
// the game name (UnityEngine.UI, UnityEngine.SceneManagement).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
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
