/// <summary>
/// Cash size kinds; None is 0, and Low1 to Low5 come before Low, Medium and High.
/// </summary>
public enum CashSizeType
{
	None,
	Low1,
	Low2,
	Low3,
	Low4,
	Low5,
	Low,
	Medium,
	High
}
