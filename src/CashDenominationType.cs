/// <summary>
/// Six numbered denomination kinds; None is 0, the default of an unset field.
/// </summary>
public enum CashDenominationType
{
	None,
	Denomination1,
	Denomination2,
	Denomination3,
	Denomination4,
	Denomination5,
	Denomination6
}
