using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using AdNetwork = com.game.plugins.LLAppodealManager;

public class AdsAndGiftsTests
{
    [Fact]
    public void ARewardedVideoReportsOnItsEndAndFailsWithNoVideoOrConnection()
    {
        using var game = new TestGame();
        var ads = AdvertisingManager.Instance;
        var results = new List<bool>();
        try
        {
            ads.ShowVideo(string.Empty, results.Add);
            Assert.Empty(results);
            game.Session.Wait(0.1f);
            Assert.Equal(new[] { true }, results);

            AdNetwork.VideoReady = false;
            Assert.False(ads.IsVideoAvailable(string.Empty));
            ads.ShowVideo(string.Empty, results.Add);
            AdNetwork.VideoReady = true;
            Application.internetReachability = NetworkReachability.NotReachable;
            ads.ShowVideo(string.Empty, results.Add);
            game.Session.Wait(0.1f);
            Assert.Equal(new[] { true, false, false }, results);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            AdNetwork.VideoReady = true;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    [Fact]
    public void NoInterstitialOrBannerShowsWhileNoAdsIsOn()
    {
        using var game = new TestGame();
        var ads = AdvertisingManager.Instance;
        var interstitials = new List<bool>();
        int banners = 0;
        Action<bool> onInterstitial = interstitials.Add;
        Action onBanner = () => banners++;
        LLAppodealManager.OnAppodealInterstitialShow += onInterstitial;
        AdvertisingManager.OnBanerShow += onBanner;
        try
        {
            ads.ShowInterstitial(string.Empty);
            ads.ShowBanner();
            Assert.Equal(new[] { true }, interstitials);
            Assert.True(AdNetwork.BannerShown);
            Assert.Equal(1, banners);

            ads.HideBanner();
            StatisticsManager.Instance.IsNoADSEnable = true;
            ads.ShowInterstitial(string.Empty);
            ads.ShowBanner();
            Assert.Single(interstitials);
            Assert.False(AdNetwork.BannerShown);
            Assert.Equal(1, banners);
        }
        finally
        {
            LLAppodealManager.OnAppodealInterstitialShow -= onInterstitial;
            AdvertisingManager.OnBanerShow -= onBanner;
            AdNetwork.LLAppodealHideBanner();
        }
    }

    [Fact]
    public void RatingOpensTheStorePageAndIsRemembered()
    {
        using var game = new TestGame();
        int rated = 0;
        Action onRate = () => rated++;
        RateMeManager.OnRate += onRate;
        try
        {
            Assert.True(RateMeManager.Instance.IsRateItunesAvailable);
            RateMeManager.Instance.RateItunes();
            Assert.Equal("market://details?id=" + Application.identifier, Application.OpenedUrls.Last());
            Assert.Equal(1, rated);
            game.Restart();
            Assert.False(RateMeManager.Instance.IsRateItunesAvailable);
        }
        finally
        {
            RateMeManager.OnRate -= onRate;
        }
    }

    [Fact]
    public void InviteAndFollowCloseTheirOffersOnceDoneAndAreRemembered()
    {
        using var game = new TestGame();
        int invites = 0, follows = 0;
        var results = new List<bool>();
        Action onInvite = () => invites++, onSubscribe = () => follows++;
        InviteManager.OnInvite += onInvite;
        SubscribeManager.OnSubscribe += onSubscribe;
        try
        {
            Assert.True(StatisticsManager.Instance.InvitesCount < InviteManager.Instance.TotalInvitesCount);
            Assert.False(SubscribeManager.Instance.IsUserSubscribe);
            InviteManager.Instance.InviteForBooster(results.Add);
            SubscribeManager.Instance.Subscribe(results.Add);
            Assert.Equal(new[] { true, true }, results);
            Assert.Equal((1, 1), (invites, follows));
            game.Restart();
            Assert.True(StatisticsManager.Instance.InvitesCount >= InviteManager.Instance.TotalInvitesCount);
            Assert.True(SubscribeManager.Instance.IsUserSubscribe);
        }
        finally
        {
            InviteManager.OnInvite -= onInvite;
            SubscribeManager.OnSubscribe -= onSubscribe;
        }
    }

    [Fact]
    public void TheDailyGiftIsTakenOnceADayAndTheSequenceMovesOn()
    {
        using var game = new TestGame();
        var gifts = GiftManager.Instance;
        var first = gifts.DailyGifts[0];
        Assert.NotNull(gifts.CellInfoByType(first.cellType, DailyGiftCellDayType.Current));
        Assert.True(gifts.IsDailyGiftAvailable);
        Assert.Same(first, gifts.TakeDailyGift());
        Assert.Null(gifts.TakeDailyGift());

        game.Restart();
        gifts = GiftManager.Instance;
        Assert.Null(gifts.TakeDailyGift());
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_DAILY_GIFT_DATE_KEY, DateTime.Now.AddDays(-1));
        Assert.Same(gifts.DailyGifts[1], gifts.TakeDailyGift());
        Assert.False(gifts.IsDailyGiftAvailable);
    }
}
