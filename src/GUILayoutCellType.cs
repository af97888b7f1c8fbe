/// <summary>
/// Cell sizing modes; FixedSize is 0, so an unset field reads as FixedSize.
/// </summary>
public enum GUILayoutCellType
{
	FixedSize,
	Flexible,
	RelativeFixedSize
}
