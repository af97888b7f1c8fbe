using System;

/// <summary>
/// A plug-in's Android build settings, kept in its settings asset and edited in the inspector.
/// </summary>
[Serializable]
public class AndroidBuildSettings
{
}
