/// <summary>
/// Veltano is 0, so it is the value of an unset field.
/// </summary>
public enum CrossPromoType
{
	Veltano,
	TapDaq
}
