/// <summary>
/// Free is 0, the default gift type.
/// </summary>
public enum GiftType
{
	Free,
	Video
}
