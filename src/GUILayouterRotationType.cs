/// <summary>
/// Orientation filter; Both is 0, the default for an unset field.
/// </summary>
public enum GUILayouterRotationType
{
	Both,
	Portrait,
	Landscape
}
