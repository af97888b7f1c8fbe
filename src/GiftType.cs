/// <summary>
/// NONE is 0, no gift offered.
/// </summary>
public enum GiftType
{
	NONE,
	Diamonds
}
