/*
 * Runs xUnit scenarios for the game's offers: daily and return rewards, gift chests and buttons,
 * the before-boss offer, rating, ads and social rewards. Each test drives a TestGame with script
 * commands such as "wait", "click", "tap" and "show", then checks the StatisticsManager singleton,
 * the shown popups and the ad network's flags. Restart starts the game again from its saved prefs,
 * so dates and counters set just before it decide what the start-up shows. Static events and
 * static ad or network flags that a test touches are put back in a finally block so they cannot
 * leak into later tests. Each test ends by requiring that EngineLoop recorded no exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using AdNetwork = com.game.plugins.LLAppodealManager;

public class OffersTests
{
    /// <summary>
    /// Read anew on each access rather than cached, so after a Restart it gives whatever
    /// StatisticsManager.Instance then returns.
    /// </summary>
    static StatisticsManager Stats => StatisticsManager.Instance;

    /// <summary>
    /// Builds a fresh list of the shown popups' types on each read; comparing it with an array
    /// requires exactly those popups, in that order.
    /// </summary>
    static List<PopupType> Popups => GUIPopupManager.Instance.ShownPopups.Select(p => p.TypePopup).ToList();

    [Fact]
    public void TheDailyGiftScreenPaysTheDaysGiftOnceADay()
    {
        using var game = new TestGame();
        // Putting the last gift date back to the default date makes a gift due; the Restart after
        // it is what lets start-up see the changed date.
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_DAILY_GIFT_DATE_KEY, CustomPlayerPrefs.DEFAULT_DATE);
        game.Restart();
        // The expected payout is day 1's rewardCount turned into chest coins, read before the
        // claim so nothing the claim changes can affect it.
        float coins = ProposalManager.Instance.GetChestCoinsValue(GiftManager.Instance.DailyGifts[0].rewardCount);
        Assert.Contains("descriptionLabel \"Day 1\"", game.Run("show"));
        game.Run("click claimButton");
        Assert.Equal(coins, Stats.Coins);

        game.Restart();
        // A second start on the same day offers no gift, so the runner finds no active claim
        // button; the coins stay at the first payout.
        Assert.Contains("no active object", game.Run("wait 1", "click claimButton"));
        Assert.Equal(coins, Stats.Coins);

        // A last gift dated one day back makes the next day due, and the test expects day 2's
        // rewardCount to be paid as gems, not as coins.
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_DAILY_GIFT_DATE_KEY, DateTime.Now.AddDays(-1));
        game.Restart();
        game.Run("click claimButton");
        Assert.Equal(GiftManager.Instance.DailyGifts[1].rewardCount, Stats.Gems);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheGiftButtonAppearsAndItsGiftPaysOnceWhileTheX2CashTimeRunsDown()
    {
        using var game = new TestGame();
        // The two lists record what the static events report; the handlers are removed in finally
        // because static events outlive this test's game.
        var clicks = new List<GiftType>();
        var timer = new List<int>();
        Action<GiftType> onClick = clicks.Add;
        Action<int> onTimer = timer.Add;
        GUIGiftButton.OnClick += onClick;
        ProposalManager.OnX2CashTimerStateChanged += onTimer;
        try
        {
            // With a boost of 3 the timer event reports 3, 2, 1, 0 while it runs down, and the
            // gift button must still be absent after 299 seconds.
            Stats.DoubleDamageBoosterDuration = 3;
            Assert.DoesNotContain("getGiftButton", game.Run("wait 299", "show"));
            Assert.Equal(new[] { 3, 2, 1, 0 }, timer);
            // One more second, 300 in all, brings the button; its click reports a diamonds gift
            // and marks the gift as opened.
            game.Run("wait 1", "click getGiftButton");
            Assert.Equal(new[] { GiftType.Diamonds }, clicks);
            Assert.Equal(Stats.LastGiftDate, Stats.LastGiftOpenedDate);
            // Taking the gift pays 5 gems, and one second later the button is gone, so it cannot
            // be taken twice.
            ProposalManager.Instance.GetGift();
            Assert.Equal(5f, Stats.Gems);
            Assert.DoesNotContain("getGiftButton", game.Run("wait 1", "show"));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            GUIGiftButton.OnClick -= onClick;
            ProposalManager.OnX2CashTimerStateChanged -= onTimer;
        }
    }

    [Fact]
    public void AGiftChestOpensForAVideoAndPaysItsGemsButNotWithoutOne()
    {
        using var game = new TestGame();
        // Rated, invited and followed: only the video chest is left.
        RateMeManager.Instance.RateItunes();
        InviteManager.Instance.InviteForBooster(null);
        SubscribeManager.Instance.Subscribe(null);
        Assert.Contains("GiftChest(Clone)", game.Run("wait 121", "show"));
        // A tap off the chest's centre, inside its 120 x 120 box.
        var chest = Camera.main.WorldToScreenPoint(new Vector3(200, 300, 0)) + new Vector3(10, -10, 0);
        try
        {
            // With no video ready the tap shows a message and pays nothing; each later attempt
            // first closes the previous message.
            AdNetwork.VideoReady = false;
            game.Run($"tap {chest.x} {chest.y}", "wait 2");
            Assert.Contains("No video is available", game.Run("show"));
            AdNetwork.VideoReady = true;
            // A video is ready but the network is unreachable: another message, and the gem count
            // must still be 0.
            Application.internetReachability = NetworkReachability.NotReachable;
            game.Run("click close", $"tap {chest.x} {chest.y}", "wait 2");
            Assert.Contains("No internet connection", game.Run("show"));
            Assert.Equal(0f, Stats.Gems);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // With a video and a network, the chest pays 5 gems and is gone a second later.
            game.Run("click close", $"tap {chest.x} {chest.y}", "wait 2");
            Assert.Equal(5f, Stats.Gems);
            Assert.DoesNotContain("GiftChest(Clone)", game.Run("wait 1", "show"));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            // Puts the static ad and network flags back even when an assertion fails midway.
            AdNetwork.VideoReady = true;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    [Fact]
    public void TheReturnRewardIsDoubledForAVideoButNotPaidWithoutOne()
    {
        using var game = new TestGame();
        // A fresh game shows no popups, so any popup seen later comes from the reward date set
        // below.
        Assert.Empty(Popups);
        // A last reward dated one day back makes the return reward due at the next start.
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_REWARD_DATE_KEY, DateTime.Now.AddDays(-1));
        game.Restart();
        game.Run("click claimButton");
        float reward = ProposalManager.Instance.RewardValue;
        Assert.Contains("You earned " + reward + "!", game.Run("show"));
        // Taken after the first claim, so the check further down measures only what the video
        // adds.
        double coins = Stats.Coins;
        try
        {
            AdNetwork.VideoReady = false;
            // Without a video the double button leads only to a message popup, and the coins stay
            // unchanged.
            game.Run("wait 1", "click doubleButton");
            Assert.Equal(new[] { PopupType.Message }, Popups);
            Assert.Equal(coins, Stats.Coins);
            AdNetwork.VideoReady = true;
            // The doubling adds twice the reward on top of the claimed amount: with a reward of 50
            // and 50 coins after the claim, the total becomes 150.
            game.Run("wait 1", "click close", "wait 1", "click doubleButton", "wait 1");
            Assert.Equal(coins + 2 * reward, Stats.Coins);
            Assert.Empty(Popups);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            AdNetwork.VideoReady = true;
        }
    }

    [Fact]
    public void TheBeforeBossChestOpensFreeThenForGemsWhichAreRefusedWhenShort()
    {
        using var game = new TestGame();
        // Progress 4 is the full 4/4 bar, so after the restart the fight button brings on the
        // boss.
        Stats.LevelCurrentProgress = 4;
        game.Restart();
        // The fight opens the before-boss offer; going on without an ad opens the free chest, and
        // the four-second wait lets it finish.
        game.Run("wait 0.1", "click fight", "wait 3", "click continueWithoutAdsButton", "wait 4");
        Assert.Empty(Popups);
        Assert.Equal(1, Stats.FreeChestBeforeBossOpenedCount);
        // The free chest must have given something: a positive count of one of the three boosters
        // or some double-damage time.
        Assert.True(new[] { ActionBoosterType.GoldenBucks, ActionBoosterType.Autotap, ActionBoosterType.MoneyRain }.Sum(Stats.GetBoosterCount) + Stats.DoubleDamageBoosterDuration > 0);

        // A subscriber pays gems in place of the video.
        SubscriptionManager.Instance.ActivateSubscription(SubscriptionItemType.Week);
        game.Run("wait 1", "click claim", "wait 1");
        // With no gems, the gems button opens only the mini shop and takes nothing.
        Stats.Gems = 0;
        GUIManager.ShowPopup(PopupType.BeforeBossProposal);
        game.Run("wait 1", "click continueForGemsButton", "wait 1");
        Assert.Equal(new[] { PopupType.MiniShop }, Popups);
        Assert.Equal(0f, Stats.Gems);
        Stats.Gems = 10;
        // With 10 gems, the subscriber's price in place of the video is taken, and the double
        // offer follows once the chest has played.
        game.Run("click close", "wait 1", "click continueForGemsButton", "wait 2.1");
        Assert.Equal(10f - SubscriptionManager.Instance.GemsPriceInsteadOfVideo, Stats.Gems);
        Assert.Equal(new[] { PopupType.BeforeBossDoubleProposal }, Popups);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RatingOpensTheStorePageAndIsRememberedAndDecliningIsCounted()
    {
        using var game = new TestGame();
        var rated = new List<bool>();
        Action<bool> onRate = rated.Add;
        // The handler is removed in finally because RateUsPopup.OnRate is static.
        RateUsPopup.OnRate += onRate;
        try
        {
            GUIManager.ShowPopup(PopupType.Rate);
            game.Run("wait 1", "click rateUsButton", "wait 1");
            // Rating reports true and opens this app's store page; Application.OpenedUrls keeps
            // every page opened.
            Assert.Equal(new[] { true }, rated);
            Assert.Equal("market://details?id=" + Application.identifier, Application.OpenedUrls.Last());
            // After the restart the rate option is no longer available, which shows the rating was
            // saved.
            game.Restart();
            Assert.False(RateMeManager.Instance.IsRateItunesAvailable);
            GUIManager.ShowPopup(PopupType.Rate);
            // Closing the rate popup without rating counts one rejection and leaves no popup
            // behind.
            game.Run("wait 1", "click close", "wait 1");
            Assert.Equal(1, Stats.RateUsRejectedCount);
            Assert.Empty(Popups);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            RateUsPopup.OnRate -= onRate;
        }
    }

    [Fact]
    public void NoInterstitialOrBannerWhileNoAdsIsOnAndTheBannerWaitsForForcedAdsAndSkipsSubscribers()
    {
        using var game = new TestGame();
        var interstitials = new List<bool>();
        Action<bool> onInterstitial = interstitials.Add;
        LLAppodealManager.OnAppodealInterstitialShow += onInterstitial;
        try
        {
            // The banner comes back as the sliding panel closes, once forced ads have started.
            game.Run("click upgrade", "wait 0.5", "click upgrade", "wait 0.5");
            // Opening and closing the sliding panel twice before forced ads have begun shows no
            // banner.
            Assert.False(AdNetwork.BannerShown);
            // The test expects forced ads to be running at stage 11, so the same panel clicks now
            // bring the banner back.
            Stats.LevelStage = 11;
            game.Run("click upgrade", "wait 0.5", "click upgrade", "wait 0.5");
            Assert.True(AdNetwork.BannerShown);
            // With no placement name, one interstitial is shown and reported as true.
            AdvertisingManager.Instance.ShowInterstitial(string.Empty);
            Assert.Equal(new[] { true }, interstitials);

            // The banner is hidden first, so the BannerShown check below depends only on what
            // no-ads allows.
            ProposalManager.Instance.HideBanner();
            Stats.IsNoADSEnable = true;
            game.Run("click upgrade", "wait 0.5", "click upgrade", "wait 0.5");
            AdvertisingManager.Instance.ShowInterstitial(string.Empty);
            Assert.False(AdNetwork.BannerShown);
            // With no-ads on, neither the banner nor a second interstitial appears; the list still
            // holds only the first.
            Assert.Single(interstitials);

            Stats.IsNoADSEnable = false;
            // A subscriber gets no banner, even when ShowBanner is called directly.
            SubscriptionManager.Instance.ActivateSubscription(SubscriptionItemType.Week);
            ProposalManager.Instance.ShowBanner();
            Assert.False(AdNetwork.BannerShown);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            LLAppodealManager.OnAppodealInterstitialShow -= onInterstitial;
        }
    }

    [Fact]
    public void FollowingAndInvitingGiveTheirRewardsOnce()
    {
        using var game = new TestGame();
        // Path of the follow offer's button in the booster section of the sliding menu, found by
        // its content key.
        var follow = "GUI Camera/GUI/Game Screen/Sliding Menu/Booster/" + ShopContentKeys.GEMS_INST + "/get";
        // The first click on the follow button opens the Subscribe popup.
        game.Run("click booster", "wait 0.5", "click " + follow, "wait 0.5");
        Assert.Equal(new[] { PopupType.Subscribe }, Popups);
        // After subscribing, the same button pays and opens no further popup; the subscription is
        // remembered.
        game.Run("click subscribeButton", "wait 0.5", "click " + follow, "wait 0.5");
        Assert.True(SubscribeManager.Instance.IsUserSubscribe);
        Assert.Empty(Popups);

        // The booster offered for an invite starts once it is sent.
        var started = new List<ActionBoosterType>();
        Action<ActionBoosterType> onStart = started.Add;
        BoosterChecker.OnBoosterStart += onStart;
        try
        {
            // The callback passed to ShowPopup sets up the social popup as an invite offer for the
            // Autotap booster.
            GUIManager.ShowPopup(PopupType.Social, null, p => ((SocialBoosterPopup)p).Initialize(ActionBoosterType.Autotap, BoosterCurrencyType.Invite));
            Assert.Contains("Invite a friend and get a booster!", game.Run("wait 1", "show"));
            game.Run("click getButton", "wait 1");
            Assert.Equal(1, Stats.InvitesCount);
            Assert.Equal(new[] { ActionBoosterType.Autotap }, started);
            // Once the invite is sent, its shop entry can no longer be bought, so the reward is
            // given only once.
            Assert.False(((SocialContent)ScriptableSingleton<ShopContentList>.Instance.ShopContents.Find(c => c.ContentKey == ShopContentKeys.GEMS_INVITE)).CanBuy);
            Assert.Empty(Popups);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            BoosterChecker.OnBoosterStart -= onStart;
        }
    }
}
