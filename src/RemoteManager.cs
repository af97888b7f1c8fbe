/// <summary>
/// The game's remote settings over the remote settings service; a key the service does not answer,
/// or answers with no valid value, gives the default.
/// </summary>
public class RemoteManager : SingletonMonoBehaviour<RemoteManager>
{
    public bool GetRemoteValueForKey(string key, bool defaultValue)
    {
        bool value;
        return bool.TryParse(LLFirebaseManager.GetRemoteSettingsString(key, defaultValue.ToString()), out value) ? value : defaultValue;
    }
}
