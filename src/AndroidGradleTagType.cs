/// <summary>
/// The gradle block a TagInfo's text goes into.
/// </summary>
public enum AndroidGradleTagType
{
    Dependencies
}
