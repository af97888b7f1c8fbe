using UnityEngine;

/// <summary>
/// Marks a string field that names a method the editor shows as a button.
/// </summary>
public class ButtonAttribute : PropertyAttribute
{
}
