// Stand-in for the plug-in layer's remote settings service: no settings are fetched, so each answer is
// the default the game gives.
public static class LLFirebaseManager
{
    public static string GetRemoteSettingsString(string key, string defaultValue) => defaultValue;
}
