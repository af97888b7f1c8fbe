using UnityEngine;

/// <summary>
/// Marks a string field holding a sprite name from the collection of the named sprite field.
/// </summary>
public class SpriteNameAttribute : PropertyAttribute
{
    public readonly string spriteFieldName;

    public SpriteNameAttribute(string spriteFieldName)
    {
        this.spriteFieldName = spriteFieldName;
    }
}
