/// <summary>
/// Fit modes DontFit, Height, Width and Full, with DontFit as the default 0.
/// </summary>
public enum Fit
{
	DontFit,
	Height,
	Width,
	Full
}
