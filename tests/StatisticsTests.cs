/*
 * Checks the statistics manager's currency, stage and progress rules, its persistence across a
 * restart, booster and reward flags, and the analytics calls it sends. Listeners on the manager's
 * static events collect every value raised and are removed in finally, since the events outlive
 * the game. Some checks read CustomPlayerPrefs keys directly, because other components read the
 * same values there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StatisticsTests
{
    [Fact]
    public void CurrenciesRaiseTheirEventsWithTheNewBalanceAndTotalsCountOnlyGains()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        var coins = new List<double>();
        var gems = new List<float>();
        var firstCoins = new List<bool>();
        Action<double> onCoins = coins.Add;
        Action<float> onGems = gems.Add;
        Action<bool> onFirst = firstCoins.Add;
        StatisticsManager.OnCoinsChanged += onCoins;
        StatisticsManager.OnGemsChanged += onGems;
        StatisticsManager.OnFirstCoinsTaken += onFirst;
        try
        {
            Assert.False(stats.IsFirstCoinsTaken);
            stats.Coins += 10;
            stats.Coins -= 4;
            stats.Coins += 1.5f;
            stats.Gems += 5;
            stats.Gems -= 2;
            // Every change raises the new balance: 10, then 10 - 4 = 6, then 6 + 1.5 = 7.5.
            Assert.Equal(new[] { 10d, 6d, 7.5d }, coins);
            // Only the first gain raises OnFirstCoinsTaken, and it raises it once.
            Assert.Equal(new[] { true }, firstCoins);
            // Totals add gains only: 10 + 1.5 = 11.5, with the 4 spent left out, and likewise 5
            // gems in total though the balance is 3.
            Assert.Equal(11.5d, stats.TotalCoins);
            Assert.Equal(new[] { 5f, 3f }, gems);
            Assert.Equal(5f, stats.TotalGems);
        }
        finally
        {
            StatisticsManager.OnCoinsChanged -= onCoins;
            StatisticsManager.OnGemsChanged -= onGems;
            StatisticsManager.OnFirstCoinsTaken -= onFirst;
        }
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StageStartsAtOneAndItsChangesAndProgressReachTheListeners()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        var stages = new List<int>();
        var progress = new List<(int, int)>();
        Action<int> onStage = stages.Add;
        Action<int, int> onProgress = (cur, max) => progress.Add((cur, max));
        StatisticsManager.OnLevelStageChanged += onStage;
        try
        {
            Assert.Equal(1, stats.LevelStage);
            Assert.False(stats.IsForcedAdsAvailable);
            stats.LevelStage = 3;
            // Forced ads, once reached, outlast a progress reset to stage 1.
            stats.LevelStage = 1;
            Assert.True(stats.IsForcedAdsAvailable);
            Assert.Equal(new[] { 3, 1 }, stages);
            // It is subscribed only now, so the stage changes above raise no progress events.
            StatisticsManager.OnLevelProgressChanged += onProgress;
            stats.LevelTotalProgress = 12;
            stats.LevelCurrentProgress = 4;
            // Each setter raises the pair (current, total): setting the total first gives (0, 12),
            // then the current gives (4, 12).
            Assert.Equal(new[] { (0, 12), (4, 12) }, progress);
        }
        finally
        {
            StatisticsManager.OnLevelStageChanged -= onStage;
            // Removing a handler that may not have been added is harmless for a C# event.
            StatisticsManager.OnLevelProgressChanged -= onProgress;
        }
    }

    [Fact]
    public void WhatTheDeviceSaverWritesIsReadBackThroughTheManager()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        var saver = new StatisticsProgressSaver();
        // Writes through the device saver must show up at once in the manager's getters.
        saver.SetLevelCount(5, false);
        saver.SetDouble("coins", 42, false);
        saver.SetLevelPrestigeCount(7, false);
        saver.SetUpgradeHouseData(new List<UpgradeHouseElementInfo> { new UpgradeHouseElementInfo { upgradeID = "pool", upgradeLevel = 2 } });
        Assert.Equal(5, stats.LevelStage);
        Assert.Equal(42d, stats.Coins);
        Assert.Equal(7, saver.GetLevelPrestigeCount());
        Assert.Equal(2, stats.GetHouseUpgradeLevel("pool"));
        // LocationHouseElement reads the level straight from the prefs.
        Assert.Equal(2, CustomPlayerPrefs.GetInt("house_element_pool"));
        Assert.True(saver.IsProgressAvailable);
    }

    [Fact]
    public void StateSurvivesARestartWhileTheSessionCountStartsAgain()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        stats.Coins = 100;
        stats.SetUpgradeLevel(UpgradeKeys.DENOMINATION, 3);
        stats.BossResultPopupsInCurrentSession = 1;
        Assert.True(stats.IsNeedShowBossResult);
        // Waiting 61 counts one whole in-game minute; the remainder is not counted.
        game.Session.Wait(61);
        Assert.Equal(1, stats.TotalInGameMinutes);

        game.Restart();
        // The instance is replaced on restart, so it is fetched again.
        stats = StatisticsManager.Instance;
        Assert.Equal(100d, stats.Coins);
        Assert.Equal(3, stats.GetUpgradeLevel(UpgradeKeys.DENOMINATION));
        Assert.Equal(1, stats.TotalInGameMinutes);
        // The boss result count belongs to the session, so after a restart the result no longer
        // needs showing.
        Assert.False(stats.IsNeedShowBossResult);
        Assert.False(stats.IsNoADSEnable);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BoosterAndRewardRulesKeepTheirOwnKeys()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        stats.ChangeBoosterCount(ActionBoosterType.Autotap, 2);
        // Counts are changed by deltas: 2 - 1 leaves 1, and other booster types are untouched.
        stats.ChangeBoosterCount(ActionBoosterType.Autotap, -1);
        Assert.Equal(1, stats.GetBoosterCount(ActionBoosterType.Autotap));
        Assert.Equal(0, stats.GetBoosterCount(ActionBoosterType.MoneyRain));
        // The cloud copy (ProgressSetter) carries the count under this key.
        Assert.Equal(1, CustomPlayerPrefs.GetInt("money_gun_boosters_count_key"));

        // Free boosters start available and are switched off per type, independently.
        Assert.True(stats.GetIsFreeBoosterAvailable(ActionBoosterType.MoneyRain));
        stats.SetIsFreeBoosterAvailable(ActionBoosterType.MoneyRain, false);
        Assert.False(stats.GetIsFreeBoosterAvailable(ActionBoosterType.MoneyRain));
        Assert.True(stats.GetIsFreeBoosterAvailable(ActionBoosterType.Autotap));

        Assert.False(stats.IsFirstFoolishRewardAvailable);
        stats.IsFirstSubscribeBought = true;
        // The first foolish reward becomes available once the first subscription is bought, and
        // can then be cleared on its own.
        Assert.True(stats.IsFirstFoolishRewardAvailable);
        stats.IsFirstFoolishRewardAvailable = false;
        Assert.False(stats.IsFirstFoolishRewardAvailable);
    }

    [Fact]
    public void AnalyticsEventsReachTheServiceWithTheirParameters()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        LLAnalyticsManager.Events.Clear();
        stats.SendAnalytics("Mansion_level", 4);
        stats.SendGiftAnalytics(GiftType.Diamonds);
        stats.SendGiftAnalytics(GiftType.Diamonds);
        var events = LLAnalyticsManager.Events;
        // One stage event plus two gift events make three, and the second gift event carries a
        // count of 2.
        Assert.Equal(3, events.Count);
        Assert.Equal(4, events[0].Parameters["Mansion_level"]);
        Assert.Equal("Gift_opened", events[2].Name);
        Assert.Equal(2, events[2].Parameters["count"]);
        Assert.Equal((int)GiftType.Diamonds, CustomPlayerPrefs.GetInt("last_gift_type_key"));
    }
}
