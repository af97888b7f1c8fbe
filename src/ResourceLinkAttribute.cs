using UnityEngine;

/// <summary>
/// Marks an AssetLink field whose asset is loaded from Resources.
/// </summary>
public class ResourceLinkAttribute : PropertyAttribute
{
}
