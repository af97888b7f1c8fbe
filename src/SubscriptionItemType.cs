/// <summary>
/// Subscription periods Week, Month and Year; None is 0.
/// </summary>
public enum SubscriptionItemType
{
	None,
	Week,
	Month,
	Year
}
