/// <summary>
/// Marks a gift cell's day as previous, current or next; None is 0.
/// </summary>
public enum DailyGiftCellDayType
{
	None,
	Previous,
	Current,
	Next
}
