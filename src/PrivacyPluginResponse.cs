/// <summary>
/// Privacy plugin responses; None is 0 and AppInitializationAvailable is 1.
/// </summary>
public enum PrivacyPluginResponse
{
	None,
	AppInitializationAvailable
}
