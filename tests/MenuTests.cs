/*
 * Plays through the sliding menu's contents, the booster buttons, achievements, the house,
 * prestige and the subscription offers. Tests send TestGame commands and set StatisticsManager and
 * manager state directly, then check both model values and the tree printed by show. Buttons are
 * addressed by scene paths built from content, key and button name, and Show cuts a single subtree
 * from the printed tree so each assertion looks at only one cell or button. A refused press shows
 * in the command output as "takes no press now", and timed behaviour is advanced with
 * Session.Wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string Boosters = "GUI Camera/GUI/Game Screen/Boosters/";

    /// <summary>
    /// With an empty button the path ends in "/", which Show trims away to address the whole cell.
    /// </summary>
    static string Cell(ShowedContentType content, string key, string button) =>
        "GUI Camera/GUI/Game Screen/Sliding Menu/" + content + "/" + key + "/" + button;

    /// <summary>Slides the panel up with a content through its button in the bottom menu.</summary>
    static void ShowContent(TestGame game, ShowedContentType content) =>
        game.Run("click " + content.ToString().ToLowerInvariant(), "wait 0.5");

    /// <summary>What show prints for the object at the end of the path (found by it and its parent's name) and what it holds.</summary>
    static string Show(TestGame game, string path)
    {
        // Matching only the object and its parent's name is enough to tell apart children such as
        // buy, which repeat in every cell.
        var names = path.TrimEnd('/').Split('/').TakeLast(2).ToArray();
        var lines = game.Run("show").Replace("\r", "").Split('\n');
        var stack = new List<string>();
        for (int start = 0; start < lines.Length; start++)
        {
            // The printed tree indents two spaces per level.
            int indent = (lines[start].Length - lines[start].TrimStart().Length) / 2;
            // Entries at this depth or deeper are dropped, so the stack holds only this line's
            // ancestors.
            stack.RemoveRange(Math.Min(indent, stack.Count), stack.Count - Math.Min(indent, stack.Count));
            // Strips the text, sprite or kind suffix, so 'price "50"' becomes 'price'.
            stack.Add(lines[start].Trim().Split(new[] { " \"", " <", " [" }, 2, StringSplitOptions.None)[0]);
            if (stack.Count >= names.Length && stack.GetRange(stack.Count - names.Length, names.Length).SequenceEqual(names))
            {
                // The match extends over every following line that is indented deeper, which is
                // the object's whole subtree.
                int end = start + 1;
                while (end < lines.Length && (lines[end].Length - lines[end].TrimStart().Length) / 2 > indent)
                    end++;
                return string.Join("\n", lines, start, end - start);
            }
        }
        // Returns "" when nothing matches, so DoesNotContain checks also pass when the object is
        // absent.
        return "";
    }

    [Fact]
    public void AnUpgradeIsBoughtForCoinsOrGemsFromItsCellHoldingBuyRepeatsThePurchaseAndShortFundsAreRefused()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        var moneyCount = UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == UpgradeKeys.MONEY_COUNT);
        var autotap = UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == UpgradeKeys.AUTOTAP_DAMAGE);
        var buy = Cell(ShowedContentType.Upgrade, UpgradeKeys.MONEY_COUNT, "buy");
        // LevelStage is set to the autotap upgrade's start level so its gem-priced cell is shown
        // alongside money_count.
        stats.LevelStage = autotap.StartLevel;
        stats.Coins = 1000;
        stats.Gems = 15;
        ShowContent(game, ShowedContentType.Upgrade);
        // The bar of the level step shows on a coin upgrade, not on a booster's.
        Assert.Contains("bar <bar_fill> 0%", Show(game, Cell(ShowedContentType.Upgrade, UpgradeKeys.MONEY_COUNT, "")));
        Assert.DoesNotContain("bar", Show(game, Cell(ShowedContentType.Upgrade, UpgradeKeys.AUTOTAP_DAMAGE, "")));
        float price = moneyCount.UpgradePrice, count = moneyCount.MoneyCount;
        game.Run("click " + buy);
        Assert.Equal(1, moneyCount.UpgradeLevel);
        // One click raises the level to 1 and takes exactly the old price from 1000 coins,
        // compared to three decimals.
        Assert.Equal(1000 - price, stats.Coins, 3);
        Assert.True(moneyCount.MoneyCount > count);
        Assert.Contains("price \"" + moneyCount.UpgradePrice.GetShortNumber(roundMagnitude: true) + "\"", game.Run("show"));

        // Holding buy for 1 s repeats the purchase, leaving the level somewhere between 4 and 8.
        game.Run("hold " + buy + " 1");
        Assert.InRange(moneyCount.UpgradeLevel, 4, 8);
        // With zero coins the click is refused and the level is unchanged.
        stats.Coins = 0;
        int level = moneyCount.UpgradeLevel;
        Assert.Contains("takes no press now", game.Run("click " + buy));
        Assert.Equal(level, moneyCount.UpgradeLevel);
        // A hold cut off by the panel closing (with no first offer to take the finger) ends with it:
        // no purchase once the panel is back.
        stats.Coins = 1000;
        stats.IsFirstSubscribeShown = true;
        var item = GameObject.Find(buy).GetComponent<tk2dUIItem>();
        // The press begins by hand and is not released, so the hold is still running when the
        // panel closes.
        tk2dUIManager.Instance.PressItem(item, new tk2dUITouch(TouchPhase.Began, 1, Vector2.zero, 0f));
        game.Run("click GUI Camera/GUI/Game Screen/Sliding Menu/close", "wait 0.5");
        tk2dUIManager.Instance.ReleaseItem(item);
        level = moneyCount.UpgradeLevel;
        ShowContent(game, ShowedContentType.Upgrade);
        game.Run("wait 1");
        Assert.Equal(level, moneyCount.UpgradeLevel);

        float touches = BoosterManager.Instance.BoosterMoneyGun.TouchesPerSecond;
        var gemsBuy = Cell(ShowedContentType.Upgrade, UpgradeKeys.AUTOTAP_DAMAGE, "buy");
        // 15 gems pay for one gem upgrade and leave 5, so the second click is refused; the upgrade
        // raises the money gun's touches per second.
        Assert.Contains("takes no press now", game.Run("click " + gemsBuy, "click " + gemsBuy));
        Assert.Equal(1, autotap.UpgradeLevel);
        Assert.Equal(5f, stats.Gems);
        Assert.True(BoosterManager.Instance.BoosterMoneyGun.TouchesPerSecond > touches);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ABoosterButtonStartsItsBoosterWhichRunsForItsTimeThenCoolsDownAndComesBackForAnEarnedOne()
    {
        using var game = new TestGame();
        OpenAllBoosters(game);
        var button = Boosters + "GoldenBucks";
        var booster = BoosterManager.Instance.BoosterGoldenBucks;
        // The first run of a booster is free.
        Assert.Contains("timer \"FREE\"", Show(game, button));
        game.Run("click " + button, "wait 5");
        Assert.True(BoosterManager.Instance.IsIncreasedDamageActive);
        // Five seconds in, the timer shows the booster's duration less 5.
        Assert.Contains("timer \"0:" + (booster.SecDuration - 5) + "\"", Show(game, button));
        Assert.Contains("takes no press now", game.Run("click " + button));

        game.Session.Wait(booster.SecDuration - 5 + 1);
        Assert.False(BoosterManager.Instance.IsIncreasedDamageActive);
        // One second past the end of the run the timer reads 1:59, so the cooldown lasts two
        // minutes.
        Assert.Contains("timer \"1:59\"", Show(game, button));
        StatisticsManager.Instance.ChangeBoosterCount(ActionBoosterType.GoldenBucks, 1);
        game.Session.Wait(120);
        // An earned booster shows its count once the cooldown ends, and using it brings the count
        // back to 0.
        Assert.Contains("timer \"1\"", Show(game, button));
        game.Run("click " + button);
        Assert.True(BoosterManager.Instance.IsIncreasedDamageActive);
        Assert.Equal(0, StatisticsManager.Instance.GetBoosterCount(ActionBoosterType.GoldenBucks));
        // With none left, the run and the cooldown end in the checker's first paid offer: gems.
        game.Session.Wait(booster.SecDuration + 121);
        Assert.Contains("timer \"15\"", Show(game, button));

        StatisticsManager.Instance.DoubleDamageBoosterDuration = 90;
        game.Session.Wait(1.5f);
        var cash = Show(game, Boosters + "IncreasedCash");
        Assert.Contains("icon <booster_IncreasedCash>", cash);
        // A 90 s duration with 1.5 s elapsed reads 00:01:29.
        Assert.Contains("timer \"00:01:29\"", cash);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WithNoFreeRunNorEarnedBoosterAButtonOffersItsCheckersPaidWaysInTurnAndEachStartsTheBooster()
    {
        using var game = new TestGame();
        // The free run is turned off for autotap, and the restart loads that setting.
        CustomPlayerPrefs.SetBool(GamePrefs.IS_FREE_BOOSTER_AVAILABLE + "_" + ActionBoosterType.Autotap, false);
        game.Restart();
        OpenAllBoosters(game);
        var button = Boosters + "Autotap";
        var run = Array.Find(UnityEngine.Object.FindObjectsOfType<BoosterChecker>(), c => c.BoosterType == ActionBoosterType.Autotap).BoosterTimer;
        // The run, a 60 s cooldown and a 1 s margin.
        float runAndCooldown = BoosterManager.Instance.BoosterMoneyGun.SecDuration + 60 + 1;
        Assert.Contains("timer \"Video\"", Show(game, button));
        // Clicking the video offer starts the run.
        game.Run("click " + button, "wait 1");
        Assert.True(run.IsStarted);
        // The offer comes back after the run and the cooldown; when its time runs out, the next one comes.
        game.Session.Wait(runAndCooldown);
        Assert.Contains("timer \"Video\"", Show(game, button));
        game.Session.Wait(61);
        // Sixty-one seconds later the video offer has timed out and the gem price, "10", is
        // offered.
        Assert.Contains("timer \"10\"", Show(game, button));
        // With no gems, the click opens the mini shop; with 10 gems it starts the run and spends
        // them all.
        Assert.Contains("[popup MiniShop]", game.Run("click " + button, "wait 0.5", "show"));
        game.Run("click close", "wait 0.5");
        StatisticsManager.Instance.Gems = 10;
        game.Run("click " + button);
        Assert.True(run.IsStarted);
        Assert.Equal(0f, StatisticsManager.Instance.Gems);

        // After the run, the cooldown and another timed-out offer, Sharing comes up; its popup's
        // getButton starts the run, and Invite follows in the same way.
        game.Session.Wait(runAndCooldown + 61);
        Assert.Contains("timer \"Sharing\"", Show(game, button));
        game.Run("click " + button, "wait 0.5", "click getButton", "wait 1");
        Assert.True(run.IsStarted);
        game.Session.Wait(runAndCooldown);
        Assert.Contains("timer \"Invite\"", Show(game, button));
        game.Run("click " + button, "wait 0.5", "click getButton", "wait 1");
        Assert.True(run.IsStarted);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AtTheStartTheOfferIsTheOneTheTimeSinceTheCycleBeganHasReached()
    {
        using var game = new TestGame();
        // 130 s into a cycle of 60 s offers: video and gems are past, sharing has 50 s left.
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_BOOSTER_CURRENCY_SEQUENCE_DATE + "_" + ActionBoosterType.Autotap, DateTime.Now.AddSeconds(-130));
        CustomPlayerPrefs.SetBool(GamePrefs.IS_FREE_BOOSTER_AVAILABLE + "_" + ActionBoosterType.Autotap, false);
        game.Restart();
        OpenAllBoosters(game);
        Assert.Contains("timer \"Sharing\"", Show(game, Boosters + "Autotap"));
        // Fifty-two seconds is past the 50 s Sharing had left, so Invite is shown.
        game.Session.Wait(52);
        Assert.Contains("timer \"Invite\"", Show(game, Boosters + "Autotap"));
    }

    [Fact]
    public void TheBoosterButtonsThatCanStartGlowWhenTheBossTimeRunsLowUntilTheFightEnds()
    {
        using var game = new TestGame();
        OpenAllBoosters(game);
        var stats = StatisticsManager.Instance;
        stats.LevelCurrentProgress = 3;
        stats.LastChestLevel = stats.LevelStage;
        // High denomination and money-count levels let three taps finish the stage's dancers, so
        // the boss fight begins with autotap already running.
        UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == UpgradeKeys.DENOMINATION).UpgradeLevel = 2000;
        UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == UpgradeKeys.MONEY_COUNT).UpgradeLevel = 200;
        game.Run("click " + Boosters + "Autotap", "wait 0.5", "tap 100 500", "tap 500 500", "tap 300 500", "wait 2");
        Assert.True(LevelsManager.Instance.CurrentLevel.IsBossDancers);
        Assert.DoesNotContain("glow {glow}", game.Run("show"));
        // At 30% of the boss's 30 s: the buttons that can start glow, the running autotap's does not.
        game.Run("wait 20");
        Assert.Contains("glow {glow}", Show(game, Boosters + "MoneyRain"));
        Assert.DoesNotContain("glow", Show(game, Boosters + "Autotap"));
        // Twelve more seconds take the fight past its 30 s, and no glow remains.
        Assert.DoesNotContain("glow {glow}", game.Run("wait 12", "show"));
        // The next fight glows again.
        game.Run("click fight", "wait 23");
        Assert.Contains("glow {glow}", Show(game, Boosters + "MoneyRain"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PlayMovesTheAchievementsAndALevelReachedIsReportedBadgedAndItsGemsAreTakenOnce()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        double Progress(string key) => AchievementManager.Instance.GetAchievement(key).Progress;
        // Cleared so the list of reported IDs can be compared exactly.
        GameCenterManager.Instance.Reported.Clear();
        // The last dancer of stage 2, then its boss, whose defeat opens a new location.
        stats.LevelStage = 2;
        stats.LevelCurrentProgress = 3;
        UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == UpgradeKeys.DENOMINATION).UpgradeLevel = 200;
        game.Run("wait 0.5", "tap 100 500", "tap 500 500", "wait 1.5", "click continueWithoutAdsButton", "wait 3", "tap 300 500", "wait 4", "swipe 100 500 300 500");
        Assert.Equal(3, stats.LevelStage);
        Assert.Equal(6, Progress("tap_achievement"));
        // The stage's last dancer, and two of the next stage's at the swipe.
        Assert.Equal(3, Progress("standard_victory_achievement"));
        Assert.Equal(1, Progress("boss_victory_achievement"));
        Assert.Equal(1, Progress("location_opening_achievement"));
        // Only the boss victory and the location opening are reported, in that order.
        Assert.Equal(new[] { AchievementsID.BOSS_VICTORY, AchievementsID.LOCATION_OPENING }, GameCenterManager.Instance.Reported);
        Assert.Contains("achievements [button]\n          badge <icon_badge>", game.Run("show").Replace("\r", ""));

        stats.Coins = 1000;
        ShowContent(game, ShowedContentType.Upgrade);
        game.Run("click " + Cell(ShowedContentType.Upgrade, UpgradeKeys.RAPPER_OUTERWEAR, "buy"));
        Assert.Equal(1, Progress("clothes_upgrade_achievement"));
        // A bankroll upgrade is a money upgrade, not clothes.
        game.Run("click " + Cell(ShowedContentType.Upgrade, UpgradeKeys.MONEY_COUNT, "buy"));
        Assert.Equal(1, Progress(AchievementKeys.MONEY_UPGRADE));
        Assert.Equal(1, Progress("clothes_upgrade_achievement"));
        OpenAllBoosters(game);
        game.Run("click " + Boosters + "Autotap");
        // Starting autotap reports the money gun count achievement.
        Assert.Equal(AchievementsID.MONEYGUN_COUNT, GameCenterManager.Instance.Reported.Last());

        game.Run("click achievements", "wait 0.5");
        var reward = Cell(ShowedContentType.Achievements, "moneygun_count_achievement", "reward");
        Assert.Contains("label \"Reward: 5\"", Show(game, reward));
        // The reward is clicked twice but pays its 5 gems once, and the progress reads 1/5.
        game.Run("click " + reward, "click " + reward);
        Assert.Equal(5f, stats.Gems);
        Assert.Contains("progress \"1/5\"", Show(game, Cell(ShowedContentType.Achievements, "moneygun_count_achievement", "")));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AnAchievementPaysTheGemsOfEveryLevelReachedOnce()
    {
        using var game = new TestGame();
        var achievement = AchievementManager.Instance.GetAchievement("moneygun_count_achievement");
        achievement.Progress = 5;
        Assert.Equal(1, achievement.AchievementLevel);
        // Assigning 5 twice moves the level from 1 to 2.
        achievement.Progress = 5;
        Assert.Equal(2, achievement.AchievementLevel);
        // The reward pays both levels' gems at once, 15; a second call pays 0.
        Assert.Equal(15f, achievement.GetReward());
        Assert.False(achievement.IsRewardAvailable);
        Assert.Equal(0f, achievement.GetReward());
        achievement.Progress = 20;
        // Setting Progress to 20 makes another 15 gems collectable.
        Assert.Equal(15f, achievement.GetReward());
    }

    [Fact]
    public void TheBoosterPanelSellsGemContentsOneTimeOnesOnceAndRealMoneyOnesOnlyThroughTheStore()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        stats.Gems = 120;
        ShowContent(game, ShowedContentType.Booster);
        var output = game.Run("show").Replace("\r", "");
        // Gem contents show a gem price, while real-money ones show a store price.
        Assert.Contains("buy <button_buy> [button]\n            price \"50\"\n            currency <icon_gems>", output);
        Assert.Contains("buy real [button]\n            price \"$0.99\"", output);

        float duration = BoosterManager.Instance.BoosterMoneyGun.SecDuration;
        var durationBuy = Cell(ShowedContentType.Booster, ShopContentKeys.AUTOTAP_DURATION, "buy");
        // After the first purchase the one-time content's buy button is gone, so the second click
        // finds no active object.
        Assert.Contains("error: no active object", game.Run("click " + durationBuy, "click " + durationBuy));
        // 120 gems less the price of 50 leaves 70, and the money gun's duration grows by 15 s.
        Assert.Equal(70f, stats.Gems);
        Assert.Equal(duration + 15, BoosterManager.Instance.BoosterMoneyGun.SecDuration);
        Assert.Contains("complete <button_complete>", Show(game, Cell(ShowedContentType.Booster, ShopContentKeys.AUTOTAP_DURATION, "")));

        game.Run("click " + Cell(ShowedContentType.Booster, ShopContentKeys.REPUTATION_CHEST, "buy"));
        // The chest costs 30 of the 70 gems and gives coins; with 10 gems it is refused.
        Assert.Equal(40f, stats.Gems);
        Assert.True(stats.Coins > 0);
        stats.Gems = 10;
        Assert.Contains("takes no press now", game.Run("click " + Cell(ShowedContentType.Booster, ShopContentKeys.REPUTATION_CHEST, "buy")));

        game.Run("click " + Cell(ShowedContentType.Booster, ShopContentKeys.GEMS_SINGLE, "buy real"), "click " + Cell(ShowedContentType.Booster, ShopContentKeys.NO_ADS, "buy"));
        // Neither the real-money gems nor no-ads are granted: the gems stay at 10, no-ads stays
        // off, input is unlocked again and the buy real button remains.
        Assert.Equal(10f, stats.Gems);
        Assert.False(stats.IsNoADSEnable);
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        Assert.Contains("buy real [button]", Show(game, Cell(ShowedContentType.Booster, ShopContentKeys.GEMS_SINGLE, "")));
        Assert.Empty(EngineLoop.Exceptions);
    }
    [Fact]
    public void TheShopsInviteAndFollowContentsPayTheirGemsOnceTheInviteOrFollowIsMade()
    {
        using var game = new TestGame();
        ShowContent(game, ShowedContentType.Booster);
        foreach (var (key, button) in new[] { (ShopContentKeys.GEMS_INVITE, "inviteButton"), (ShopContentKeys.GEMS_INST, "subscribeButton") })
        {
            // Each get button opens a popup whose invite or subscribe button makes the action; the
            // cell's get button then disappears.
            game.Run("click " + Cell(ShowedContentType.Booster, key, "get"), "wait 0.5", "click " + button, "wait 0.5");
            Assert.DoesNotContain("get", Show(game, Cell(ShowedContentType.Booster, key, "")));
        }
        // The invite and the follow pay 40 gems between them.
        Assert.Equal(40f, StatisticsManager.Instance.Gems);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMansionUpgradeIsBoughtForPrestigeInItsOrderAndChangesTheHouseDecoration()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        stats.Prestige = 2;
        ShowContent(game, ShowedContentType.House);
        // Builds the house level so the decoration objects appear in the printed tree.
        LevelsManager.Instance.CreateLevelHouse(true);
        // The lawn upgrade is locked until the house upgrade has been bought.
        Assert.Contains("locked <icon_lock>", Show(game, Cell(ShowedContentType.House, HouseUpgradeKeys.HOUSE_UPGRADE_LAWN, "")));
        Assert.DoesNotContain("decoration", Show(game, "House(Clone)/" + HouseUpgradeKeys.HOUSE_UPGRADE_HOUSE));

        game.Run("click " + Cell(ShowedContentType.House, HouseUpgradeKeys.HOUSE_UPGRADE_HOUSE, "buy"), "wait 1");
        // The house upgrade costs 1 prestige and shows the house_house_1 decoration; its next
        // level asks for prestige.
        Assert.Equal(1f, stats.Prestige);
        Assert.Equal(1, StatisticsManager.Instance.GetHouseUpgradeLevel(HouseUpgradeKeys.HOUSE_UPGRADE_HOUSE));
        Assert.Contains("decoration <house_house_1>", Show(game, "House(Clone)/" + HouseUpgradeKeys.HOUSE_UPGRADE_HOUSE));
        Assert.Contains("need prestige", Show(game, Cell(ShowedContentType.House, HouseUpgradeKeys.HOUSE_UPGRADE_HOUSE, "")));
        game.Run("click " + Cell(ShowedContentType.House, HouseUpgradeKeys.HOUSE_UPGRADE_LAWN, "buy"));
        // The lawn upgrade, now open, takes the remaining 1 prestige.
        Assert.Equal(0f, stats.Prestige);
        Assert.Equal(1, StatisticsManager.Instance.GetHouseUpgradeLevel(HouseUpgradeKeys.HOUSE_UPGRADE_LAWN));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CoinsSpentMoveBigSpenderAndPrestigeResetsMoveReputationEachToItsLevelAndReward()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        double Progress(string key) => AchievementManager.Instance.GetAchievement(key).Progress;
        // Two resets at stage 17 pay 5 each; the coins they take are not spent.
        for (int i = 0; i < 2; i++)
        {
            stats.LevelStage = 17;
            stats.Coins = 500;
            game.Run("wait 0.1", "click prestige", "wait 0.5", "click reset", "wait 0.5");
        }
        Assert.Equal(10, Progress("reputation_achievement"));
        stats.Coins = 2000;
        ShowContent(game, ShowedContentType.Upgrade);
        // Holding buy for 3 s with 2000 coins spends between 1000 and 2000 of them.
        game.Run("hold " + Cell(ShowedContentType.Upgrade, UpgradeKeys.MONEY_COUNT, "buy") + " 3");
        double spent = 2000 - stats.Coins;
        Assert.InRange(spent, 1000, 2000);
        // Progress equals the coins spent, rounded down.
        Assert.Equal(Math.Floor(spent), Progress("money_spend_achievement"));
        Assert.Contains("achievements [button]\n          badge <icon_badge>", game.Run("show").Replace("\r", ""));
        ShowContent(game, ShowedContentType.Achievements);
        foreach (var key in new[] { "money_spend_achievement", "reputation_achievement" })
            game.Run("click " + Cell(ShowedContentType.Achievements, key, "reward"), "click " + Cell(ShowedContentType.Achievements, key, "reward"));
        Assert.Equal(10f, stats.Gems);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ThePrestigePopupResetsTheProgressForThePrestigeOfTheStageRangeReached()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        stats.LevelStage = 17;
        stats.Coins = 500;
        // Stage 17 offers +5 prestige.
        Assert.Contains("prestige \"+5\"", game.Run("wait 0.1", "click prestige", "wait 0.5", "show"));
        game.Run("click reset", "wait 0.5");
        // The reset grants 5 prestige, returns to stage 1, takes all coins and closes the popup.
        Assert.Equal(5f, stats.Prestige);
        Assert.Equal(1, stats.LevelStage);
        Assert.Equal(0d, stats.Coins);
        Assert.DoesNotContain("[popup", game.Run("show"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheSubscriptionOffersShowThePlansAndLinksAndARefusedPurchaseOrRestoreGrantsNothing()
    {
        using var game = new TestGame();
        // Cleared so that only the pages opened in this test are compared.
        LLApplicationWebViewController.ShownUrls.Clear();
        // The first offer comes as the panel closes; then the membership button offers the plans.
        game.Run("click upgrade", "wait 0.5", "click close", "wait 0.5");
        // Trial and restore are refused, the offer stays up and input is unlocked.
        Assert.Contains("$7.99/week", game.Run("click trial", "click restore", "wait 0.5", "show"));
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        // Reopening and closing the upgrade panel after that does not bring the first offer back.
        game.Run("click close", "wait 0.5", "click upgrade", "wait 0.5", "click upgrade", "wait 0.5");
        Assert.DoesNotContain("[popup", game.Run("show"));
        // The panel's own close button brings the membership button back too.
        game.Run("click upgrade", "wait 0.5", "click close", "wait 0.5");
        Assert.Contains("diamond_membership <button_diamond_membership> [button]", game.Run("show"));

        var output = game.Run("click diamond_membership", "wait 0.5", "show").Replace("\r", "");
        Assert.Contains("    trial [button]\n      price\n        label \"$7.99\"", output);
        Assert.Contains("    month [button]\n      price\n        label \"$19.99\"", output);
        Assert.Contains("    year [button]\n      price\n        label \"$59.99\"", output);
        // The web view prints each page it shows, with its title.
        var printed = new System.IO.StringWriter();
        var console = Console.Out;
        // Console output is captured for the web view lines and restored in finally, even if a
        // command throws.
        Console.SetOut(printed);
        try
        {
            game.Run("click privacy policy", "click terms of use", "click trial", "click year");
        }
        finally
        {
            Console.SetOut(console);
        }
        // Only privacy policy and terms of use open pages, in that order; trial and year open
        // none.
        Assert.Equal(new[] { SubscriptionManager.Instance.PrivacyPolicyLink, SubscriptionManager.Instance.TermsOfUseLink }, LLApplicationWebViewController.ShownUrls);
        Assert.Contains("WebView: Privacy policy ", printed.ToString());
        Assert.Contains("WebView: Terms of use ", printed.ToString());
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        Assert.Contains("[popup AutoRenewableSubscription]", game.Run("show"));
        game.Run("click close", "wait 0.5");
        Assert.DoesNotContain("[popup", game.Run("show"));
        // The refused purchases grant nothing: no subscription, no no-ads and no gems.
        Assert.False(SubscriptionManager.Instance.IsSubscriptionActive);
        Assert.False(StatisticsManager.Instance.IsNoADSEnable);
        Assert.Equal(0f, StatisticsManager.Instance.Gems);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The stage from which every booster is open, so the menu shows their buttons.</summary>
    static void OpenAllBoosters(TestGame game)
    {
        StatisticsManager.Instance.LevelStage = 11;
        // The wait lets the menu pick up the new stage before the caller clicks a booster.
        game.Session.Wait(0.1f);
    }
}
