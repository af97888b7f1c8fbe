/// <summary>
/// Clip source kinds; Unknown is 0, the default for an unset field.
/// </summary>
public enum SoundClipType
{
	Unknown,
	Clip,
	StreamingClip,
	Native
}
