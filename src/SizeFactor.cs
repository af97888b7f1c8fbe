/// <summary>
/// Nine sizing rules; One is 0, the default for an unset field.
/// </summary>
public enum SizeFactor
{
	One,
	MaxFactor,
	MinFactor,
	TwoFactor,
	HeightFactor,
	WidthFactor,
	MirrorTwoFactor,
	OnlyWidhtFactor,
	OnlyHeightFactor
}
