/// <summary>
/// Helpers for the Android build settings of the plug-ins.
/// </summary>
public static class AndroidSettingUtils
{
    private const char ELEMENTS_SEPARATOR = '\t';

    /// <summary>
    /// Splits a tab-separated list of gradle lines into the lines.
    /// </summary>
    public static string[] SplitString(string elements)
    {
        return elements.Split(ELEMENTS_SEPARATOR);
    }
}
