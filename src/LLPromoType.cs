/// <summary>
/// Promo kinds; Like is 0, so an unset field reads as Like.
/// </summary>
public enum LLPromoType
{
	Like,
	Comment
}
