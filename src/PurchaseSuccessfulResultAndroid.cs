/// <summary>
/// Successful purchase data as strings: signature, purchase JSON text and currency code.
/// </summary>
public struct PurchaseSuccessfulResultAndroid
{
	public string signature;

	public string purchaseDataJSON;

	public string priceCurrencyCode;
}
