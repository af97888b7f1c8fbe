// Stand-in for the plug-in layer's store bridge: keeps the products the game registers, hands its
// requests to the platform store's billing service (BillingService) and raises the game's store events
// with the answers (on Android the Android purchase event, elsewhere the general one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>A product's store data: its price as a number and as the store shows it, and whether it starts with a trial.</summary>
public struct LLStoreProduct
{
    public string productID;
    public double price;
    public string localizedPrice;
    public string priceCurrencyCode;
    public string countryCode;
    public bool isTrial;
}

public static class LLStoreManager
{
    static readonly Dictionary<string, LLStoreProduct> products = new Dictionary<string, LLStoreProduct>();
    static string[] consumables = new string[0];
    static string[] subscriptions = new string[0];
    static Dictionary<string, string> developerPayload = new Dictionary<string, string>();

    public static event Action<string, bool> OnReceiveProduct;
    public static event Action<string, string, string, LLTransactionState> OnPurchaseSuccessful;
    public static event Action<string, string, PurchaseSuccessfulResultAndroid, LLTransactionState> OnPurchaseSuccessfulAndroid;
    public static event Action<string, string> OnPurchaseFailed;
    public static event Action<bool> OnRestoreComplete;

    /// <summary>Connects to the store for this run: no product data is known until requested.</summary>
    public static void Initialize()
    {
        products.Clear();
    }

    public static void SetConsumableProducts(string[] productIDs) => consumables = productIDs;

    public static void SetSubscriptions(string[] productIDs) => subscriptions = productIDs;

    public static void SetPurchaseDeveloperPayload(Dictionary<string, string> payload) => developerPayload = payload;

    public static bool IsPurchasesInSandbox() => BillingService.IsSandbox;

    public static void RequestProducts(string[] productIDs)
    {
        foreach (string id in productIDs)
        {
            bool valid = BillingService.TryGetProduct(id, out LLStoreProduct product);
            if (valid)
                products[id] = product;
            OnReceiveProduct?.Invoke(id, valid);
        }
    }

    public static bool IsAvailableProduct(string productID) => products.ContainsKey(productID);

    /// <summary>The store data of a requested product (default when the store does not know it).</summary>
    public static LLStoreProduct GetProduct(string productID)
    {
        products.TryGetValue(productID, out LLStoreProduct product);
        return product;
    }

    public static bool IsSubscriptionTrial(string productID) => GetProduct(productID).isTrial;

    public static void PurchaseProduct(string productID, string rewardID)
    {
        if (!BillingService.Purchase(productID))
            OnPurchaseFailed?.Invoke(productID, rewardID);
    }

    /// <summary>Restores the products the account owns (consumables are used up), then reports the restore done.</summary>
    public static void RestorePurchases()
    {
        foreach (string id in BillingService.Owned.ToArray())
            PurchaseReported(id, LLTransactionState.Restored);
        OnRestoreComplete?.Invoke(true);
    }

    internal static void PurchaseReported(string productID, LLTransactionState state)
    {
        string orderID = "order." + Guid.NewGuid().ToString("N");
        if (consumables.Contains(productID))
            BillingService.Owned.Remove(productID);
        if (Application.platform != RuntimePlatform.Android)
        {
            OnPurchaseSuccessful?.Invoke(productID, null, orderID, state);
            return;
        }
        var result = new PurchaseSuccessfulResultAndroid
        {
            purchaseDataJSON = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["orderId"] = orderID,
                ["packageName"] = Application.identifier,
                ["productId"] = productID,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["developerPayload"] = JsonSerializer.Serialize(developerPayload),
                ["autoRenewing"] = subscriptions.Contains(productID)
            }),
            signature = string.Empty,
            priceCurrencyCode = GetProduct(productID).priceCurrencyCode ?? "USD"
        };
        OnPurchaseSuccessfulAndroid?.Invoke(productID, null, result, state);
    }
}
