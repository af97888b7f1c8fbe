/// <summary>
/// Rage levels Low to Ultra in rising order; None is 0.
/// </summary>
public enum RageType
{
	None,
	Low,
	Medium,
	High,
	Ultra
}
