/// <summary>
/// Promo visit outcome; Opened is 0, so an unset field reads as Opened.
/// </summary>
public enum LLPromoVisitType
{
	Opened,
	Skipped
}
