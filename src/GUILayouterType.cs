/// <summary>
/// Layout axis; Horizontal is 0, the default for an unset field.
/// </summary>
public enum GUILayouterType
{
	Horizontal,
	Vertical
}
