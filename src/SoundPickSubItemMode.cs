/// <summary>
/// Subitem picking modes; Disabled is 0, the default for an unset field.
/// </summary>
public enum SoundPickSubItemMode
{
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence
}
