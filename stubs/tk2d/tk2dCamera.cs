// Stand-in for tk2d's camera and system settings: the camera hands out the engine camera it sits
// on; IsRetina is a setting of this stand-in (false: the 1x sprite collections).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public Camera ScreenCamera => GetComponent<Camera>() ?? gameObject.AddComponent<Camera>();
}

public static class tk2dSystem
{
    public static bool IsRetina { get; set; }
}

namespace tk2dRuntime.TileMap
{
    /// <summary>Nothing in the game uses tile maps: this namespace only answers a using line.</summary>
    internal static class NamespaceMarker
    {
    }
}
