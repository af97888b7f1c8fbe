/*
 * Subscription record: product ID, current and next subscription IDs, and purchase and expiration
 * DateTimes.
 */
using System;

public struct SubscriptionResult
{
	public string productID;

	public string subscriptionID;

	public string nextSubscriptionID;

	public DateTime purchaseDate;

	public DateTime expirationDate;
}
