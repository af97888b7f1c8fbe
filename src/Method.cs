/// <summary>
/// Easing curves; Linear is 0, the default for an unset field.
/// </summary>
public enum Method
{
	Linear,
	EaseIn,
	EaseOut,
	EaseInOut
}
