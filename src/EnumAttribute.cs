using System;
using UnityEngine;

/// <summary>
/// Marks a string field whose value is one of the constants of a keys class (a dropdown in the editor).
/// </summary>
public class EnumAttribute : PropertyAttribute
{
    public readonly Type constantsType;

    public EnumAttribute(Type constantsType)
    {
        this.constantsType = constantsType;
    }
}
