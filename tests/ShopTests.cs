/*
 * Drives the store through a running game and checks what each purchase outcome does to the
 * player's statistics and the subscription state. Each test builds a TestGame, either clicks in it
 * with typed commands or calls the offers and the billing service directly, then reads the results
 * from StatisticsManager, SubscriptionManager and ShopManager. Handlers added to static events and
 * global settings such as network reachability or the billing service's owned list are undone in
 * finally blocks, because they outlive the test's game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Looks up a store item by its shop ID and casts it to the asked type; a wrong type throws on
    /// the cast, while an unknown ID gives null.
    /// </summary>
    static T Item<T>(string shopItemID) where T : StoreItem =>
        (T)ShopManager.Instance.StoreItems.Find(item => item.ShopItemID == shopItemID);

    [Fact]
    public void RefusedPurchasesGrantNothingAndLeaveTheItemFreeForAnotherTry()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        // The no-ads offer shows on the game screen once forced ads start; the input comes back
        // only when the store has answered.
        stats.LevelStage = 11;
        // The stage is saved and only read at start, so the game is restarted to bring up the
        // no-ads offer on the game screen.
        game.Restart();
        // Restart replaces the manager instance, so the reference taken before it would read the
        // old game's statistics.
        stats = StatisticsManager.Instance;
        for (int i = 0; i < 2; i++)
        {
            // Each click prints nothing and leaves input enabled, which shows the store answered
            // both times and did not leave the screen locked.
            Assert.Equal("", game.Run("click no_ads"));
            Assert.True(tk2dUIManager.Instance.InputEnabled);
        }
        Assert.Contains("no_ads <button_no_ads> [button]", game.Run("show"));
        var noAds = ShopManager.Instance.StoreItemsOffers.Find(item => item.ShopItemID == "noads") as StoreItemOfferNoAds;
        var answers = new List<string>();
        // Without network the purchase has to answer false exactly once and grant nothing;
        // reachability is restored in finally so later tests see a connected device.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            noAds.Buy(result => answers.Add("offline " + result));
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Assert.Equal(new[] { "offline False" }, answers);
        Assert.False(stats.IsNoADSEnable);
        Assert.Equal(0f, stats.Gems);
        Assert.False(SubscriptionManager.Instance.IsSubscriptionActive);
        Assert.True(noAds.CanBuyOffer);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMemberOwedDaysGetsTheRewardPopupOnStartWhoseClaimPaysThemOnce()
    {
        using var game = new TestGame();
        // A membership that runs five more days, whose reward was last taken two days ago, leaves
        // days owed at the next start.
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_ACTIVE_SUBSCRIPTION, DateTime.Now.AddDays(5));
        CustomPlayerPrefs.SetDate(GamePrefs.SUBSCRIPTION_REWARD_DATE, DateTime.Now.AddDays(-2));
        game.Restart();
        Assert.Contains("gems \"+20\"", game.Run("wait 1", "show"));
        var stats = StatisticsManager.Instance;
        // The second claim must not pay again: gems stay at 20 rather than doubling.
        game.Run("click claim", "click claim", "wait 1");
        Assert.Equal(20f, stats.Gems);
        Assert.True(stats.Coins > 0);
        game.Restart();
        // After the claim is saved, a restart shows no popup at all.
        Assert.DoesNotContain("[popup", game.Run("wait 1", "show"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PurchasesTheStoreReportsGiveTheirEffectAndOwnedOffersAreNotSoldAgain()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        var subscriptions = SubscriptionManager.Instance;
        var opened = new List<string>();
        int activated = 0;
        Action<StoreItem> onOpen = item => opened.Add(item.ShopItemID);
        Action onActive = () => activated++;
        StoreItem.OnOpenShopItem += onOpen;
        StoreItemOfferSubscription.OnSubscriptionActive += onActive;
        try
        {
            // The purchases are reported as if the store had confirmed them, with no click, so
            // only their effects are exercised.
            BillingService.ReportPurchase("noads");
            BillingService.ReportPurchase("xs.gems");
            BillingService.ReportPurchase("diamondweekly");
            Assert.True(stats.IsNoADSEnable);
            Assert.Equal(50f, stats.Gems);
            // The gem pack opens no shop item: only the offers raise OnOpenShopItem.
            Assert.Equal(new[] { "noads", "diamondweekly" }, opened);
            Assert.Equal(1, activated);
            Assert.True(subscriptions.IsSubscriptionActive);
            Assert.Equal(1, subscriptions.SubscriptionRewardCount);
            // The active membership's day owed is offered at once.
            game.Run("wait 1", "click claim", "wait 1");
            // The single day owed adds 10 gems, taking the balance from 50 to 60 and the count
            // owed from 1 to 0.
            Assert.Equal(60f, stats.Gems);
            Assert.Equal(0, subscriptions.SubscriptionRewardCount);

            var noAds = Item<StoreItemOfferNoAds>("noads");
            bool? answer = null;
            noAds.Buy(result => answer = result);
            // No-ads is already owned, so buying it again answers false, and the monthly offer
            // can't be bought while the weekly one is active.
            Assert.False(answer);
            Assert.False(Item<StoreItemOffer>("diamondmonthly").CanBuyOffer);

            // On a new install the store's restore brings the owned no-ads back.
            game.Restart();
            StatisticsManager.Instance.IsNoADSEnable = false;
            answer = null;
            ShopManager.Instance.RestoreStorePurchases(result => answer = result);
            Assert.True(answer);
            Assert.True(StatisticsManager.Instance.IsNoADSEnable);
        }
        finally
        {
            StoreItem.OnOpenShopItem -= onOpen;
            StoreItemOfferSubscription.OnSubscriptionActive -= onActive;
            // The owned purchases are cleared, or the next test would start as an owner.
            BillingService.Owned.Clear();
        }
        Assert.Empty(EngineLoop.Exceptions);
    }
}
