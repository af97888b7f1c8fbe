/// <summary>
/// String identifiers for shop products: six gem pack sizes from xs.gems to xxl.gems, noads, and
/// diamond weekly, monthly and yearly entries.
/// </summary>
public struct ShopItemID
{
	public const string XS_GEMS = "xs.gems";

	public const string S_GEMS = "s.gems";

	public const string M_GEMS = "m.gems";

	public const string L_GEMS = "l.gems";

	public const string XL_GEMS = "xl.gems";

	public const string XXL_GEMS = "xxl.gems";

	public const string NOADS = "noads";

	public const string DIAMON_WEEKLY = "diamondweekly";

	public const string DIAMON_MONTHLY = "diamondmonthly";

	public const string DIAMON_YEARLY = "diamondyearly";
}
