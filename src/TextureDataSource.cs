/// <summary>
/// WWW starts at 1, so 0 names no source and is the default.
/// </summary>
public enum TextureDataSource
{
	WWW = 1,
	Resources,
	StreamingAssets
}
