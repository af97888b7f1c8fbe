// Stand-in for the platform store's billing service behind LLStoreManager: a catalogue of the game's
// products (the ShopItemID values) with plain prices in US dollars, every purchase refused (the player has
// not paid) and nothing to restore. Stand-in only: Prices (the catalogue), ReportPurchase (the store
// reports a purchase of a product, as when one made elsewhere completes; only a test calls it).
using System.Collections.Generic;
using System.Globalization;

public static class BillingService
{
    public static readonly Dictionary<string, double> Prices = new Dictionary<string, double>
    {
        ["xs.gems"] = 0.99, ["s.gems"] = 1.99, ["m.gems"] = 4.99, ["l.gems"] = 9.99, ["xl.gems"] = 19.99,
        ["xxl.gems"] = 49.99, ["noads"] = 2.99, ["diamondweekly"] = 7.99, ["diamondmonthly"] = 19.99,
        ["diamondyearly"] = 59.99
    };

    /// <summary>The products whose first period is a free trial.</summary>
    public static readonly HashSet<string> TrialProducts = new HashSet<string> { "diamondweekly" };

    /// <summary>The products the player owns on this store account (only ReportPurchase adds one).</summary>
    public static readonly List<string> Owned = new List<string>();

    /// <summary>No purchase here takes real money.</summary>
    public static bool IsSandbox => true;

    public static bool TryGetProduct(string productID, out LLStoreProduct product)
    {
        product = default;
        if (productID == null || !Prices.TryGetValue(productID, out double price))
            return false;
        product = new LLStoreProduct
        {
            productID = productID,
            price = price,
            localizedPrice = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
            priceCurrencyCode = "USD",
            countryCode = "US",
            isTrial = TrialProducts.Contains(productID)
        };
        return true;
    }

    /// <summary>Asks the store to charge the player for a product: the player has not paid, so it is refused.</summary>
    public static bool Purchase(string productID)
    {
        UnityEngine.Debug.Log("store: purchase of " + productID + " refused (not paid)");
        return false;
    }

    /// <summary>The store reports a purchase of the product (stand-in only: a test's own call).</summary>
    public static void ReportPurchase(string productID, LLTransactionState state = LLTransactionState.Purchased)
    {
        if (!Owned.Contains(productID))
            Owned.Add(productID);
        LLStoreManager.PurchaseReported(productID, state);
    }
}
