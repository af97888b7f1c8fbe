/*
 * Tests the core play loop: damage from taps, swipes and holds, coins and progress from deaths,
 * the boss and its timer, stage growth, coin formulas and the money rain. Each test reads the text
 * tree printed by "show", often with regular expressions, and removes carriage returns so that
 * "\n" in a pattern matches every line break. Random.InitState fixes the random draws, which makes
 * ordinary and critical hits repeat from run to run. HitHard and KillAll let a test clear whole
 * waves quickly.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>Bills of 100 (the denomination upgrade bought far): every hit takes 100.</summary>
    static void HitHard() =>
        UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == UpgradeKeys.DENOMINATION).UpgradeLevel = 200;

    /// <summary>
    /// Matches the named bar's "show" block, with its fill percentage and its health label, and
    /// returns the quoted health text. It returns an empty string when nothing matches. The fixed
    /// six- and eight-space indents must agree with how the output nests these lines, and the
    /// output must already be free of carriage returns.
    /// </summary>
    static string Health(string output, string bar) =>
        Regex.Match(output, bar + "\\n      show\\n        bar <bar_fill> \\d+%\\n        health \"([^\"]*)\"").Groups[1].Value;

    /// <summary>Beats what is on the stage with a tap on each side, and lets the deaths play.</summary>
    static string KillAll(TestGame game) => game.Run("tap 100 500", "tap 500 500", "wait 1.5", "show");

    [Fact]
    public void TheStartShowsTheLocationTheRapperTheFirstDancerAndTheCounters()
    {
        using var game = new TestGame();
        var output = game.Run("wait 1", "show").Replace("\r", "");
        Assert.Contains("<location_slum>", output);
        Assert.Contains("  Rapper {idle}", output);
        Assert.Matches("  (HipsterGirl|SchoolGirl) \\{dance\\}", output);
        // The first dancer starts with 5 health; the level counter reads 1 and the progress reads
        // 0/4.
        Assert.Equal("5", Health(output, "left_health"));
        Assert.Contains("current \"1\"", output);
        Assert.Contains("counter \"0/4\"", output);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TapsSwipesAndHoldsDamageTheDancerWhoseDeathPaysCoinsAndMovesTheProgress()
    {
        using var game = new TestGame();
        // Seed 3 makes the first tap an ordinary hit for 1, which takes the health from 5 to 4.
        Random.InitState(3);
        game.Run("wait 0.5");
        var output = game.Run("tap 300 500", "show").Replace("\r", "");
        Assert.Equal("4", Health(output, "left_health"));
        Assert.Contains("damage \"1\"", output);
        // The swipe takes the health from 4 to 1, and no coins come in until the dancer dies.
        Assert.Equal("1", Health(game.Run("swipe 100 500 300 500", "show").Replace("\r", ""), "left_health"));
        Assert.Equal(0, StatisticsManager.Instance.Coins);

        // The hold finishes the dancer: 2 coins are paid, progress goes to 1/4, and the next
        // dancer arrives with 7 health.
        game.Run("hold 300 500 1", "wait 2");
        Assert.Equal(2, StatisticsManager.Instance.Coins);
        output = game.Run("show");
        Assert.Contains("counter \"2\"", output);
        Assert.Contains("counter \"1/4\"", output);
        Assert.Equal("7", Health(output, "left_health"));

        // A critical hit (here 5% of hits) does 2-3 times the damage, its number drawn larger.
        Random.InitState(14);
        output = game.Run("tap 300 500", "show").Replace("\r", "");
        // Only the critical label is scaled up; its y scale is 1.5, and its text is the damage
        // that the "show" output prints.
        var critical = Object.FindObjectsOfType<GUIDamageLabel>().Single(label => label.Label.scale.x > 1).Label;
        Assert.Equal(1.5f, critical.scale.y);
        Assert.Contains("damage \"" + critical.text + "\"", output);
        // Uses the invariant culture so a decimal point parses the same everywhere; a health of
        // 4.5, for example, means 2.5 damage, which lies between 2 and 3.
        Assert.InRange(7 - float.Parse(Health(output, "left_health"), System.Globalization.CultureInfo.InvariantCulture), 2f, 3f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AFullProgressBringsTheBossWhoseDefeatRaisesTheStageForGood()
    {
        using var game = new TestGame();
        // Each hit now kills, so each KillAll clears a wave and adds one to progress.
        HitHard();
        game.Run("wait 0.5");
        for (int i = 0; i < 3; i++)
            KillAll(game);
        Assert.Equal(3, StatisticsManager.Instance.LevelCurrentProgress);
        // The fourth wave fills the bar to 4/4, which brings the boss, the leave button and the
        // offer.
        var output = KillAll(game);
        Assert.Contains("counter \"4/4\"", output);
        Assert.Contains("leave <button_leave> [button]", output);
        // The before-boss offer pauses the game: the boss's time waits until it is gone.
        Assert.Matches("boss_health\\n      show\\n        bar <bar_fill> 100%\\n        health \"40\"\\n        timer_bar <timer_bar_fill> 100%\\n        timer \"0:30", output.Replace("\r", ""));
        Assert.Contains("  Grandma {", output);
        Assert.Contains("[popup BeforeBossProposal]", output);
        // What plays under the offer goes on: its chest opens.
        Assert.Contains("chestAnimation {open}", game.Run("click continueWithoutAdsButton", "wait 1", "show"));
        output = game.Run("wait 2", "show");
        Assert.DoesNotContain("[popup", output);
        // Once the offer has gone, the boss's 30 seconds have barely started.
        Assert.Matches("timer \"0:(30|29)\"", output);

        var coins = StatisticsManager.Instance.Coins;
        // One hard tap beats the boss, which raises the stage to 2, shows the new-level announcer
        // and resets the counter to 0/4.
        output = game.Run("tap 300 500", "wait 1.5", "show");
        Assert.Equal(2, StatisticsManager.Instance.LevelStage);
        Assert.Contains("sprite <announcer_newlevel>", output);
        Assert.Contains("counter \"0/4\"", output);
        Assert.DoesNotContain("leave <button_leave>", output);
        output = game.Run("wait 3", "show");
        Assert.Contains("current \"2\"", output);
        Assert.DoesNotContain("announcer_newlevel", output);
        // The boss paid 20 coins; the last argument is the number of decimal places compared.
        Assert.Equal(coins + 20, StatisticsManager.Instance.Coins, 3);

        // After a restart, both the stage and the coins are still there.
        game.Restart();
        output = game.Run("wait 0.5", "show");
        Assert.Equal(2, StatisticsManager.Instance.LevelStage);
        Assert.Contains("current \"2\"", output);
        Assert.Equal(coins + 20, StatisticsManager.Instance.Coins, 3);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ABossOutOfTimeLeavesAndTheFightButtonCallsHimBack()
    {
        using var game = new TestGame();
        // Progress 3 means a single KillAll fills the bar and calls the boss.
        StatisticsManager.Instance.LevelCurrentProgress = 3;
        HitHard();
        game.Run("wait 0.5");
        KillAll(game);
        Assert.True(LevelsManager.Instance.CurrentLevel.IsBossDancers);

        // The before-boss offer closes by its countdown (10 s and its hide), then the boss's 30 s run.
        var output = game.Run("wait 12", "wait 30", "show");
        Assert.False(LevelsManager.Instance.CurrentLevel.IsBossDancers);
        Assert.Contains("fight <button_fight> [button]", output);
        Assert.Equal(1, StatisticsManager.Instance.LevelStage);
        // When the boss leaves, the stage stays at 1, the bar stays full, and the fight button
        // takes the place of the leave button.
        Assert.Contains("counter \"4/4\"", output);

        output = game.Run("click fight", "wait 1", "show");
        Assert.True(LevelsManager.Instance.CurrentLevel.IsBossDancers);
        Assert.Contains("leave <button_leave> [button]", output);
        output = game.Run("click leave", "wait 1", "show");
        Assert.False(LevelsManager.Instance.CurrentLevel.IsBossDancers);
        Assert.Contains("fight <button_fight> [button]", output);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DeathCoinsGrowPerStageFromTheirTierAndBossesAndUniquesPayMore()
    {
        using var game = new TestGame();
        var generator = LevelsManager.Instance.CurrentLevel.CachedDancersGenerator;
        var stats = StatisticsManager.Instance;
        // At stage 1, an ordinary dancer pays 2, the boss pays 20 and the unique character pays
        // 10.
        Assert.Equal(2f, generator.GetCoinsForDeathInfo(CharacterType.SchoolGirl));
        Assert.Equal(20f, generator.GetCoinsForDeathInfo(CharacterType.Grandma));
        Assert.Equal(10f, generator.GetCoinsForDeathInfo(CharacterType.TaylorSwift));
        stats.LevelStage = 3;
        // At stage 3 this tier's 2 grows by 1.3 for each stage after the first: 2 × 1.3 × 1.3 =
        // 3.38.
        Assert.Equal(2f * 1.3f * 1.3f, generator.GetCoinsForDeathInfo(CharacterType.SchoolGirl), 3);
        stats.LevelStage = 12;
        // At stage 12 this character pays 25 × 12 × 1.2 × 1.2 = 432, compared to 2 decimal places.
        Assert.Equal(25f * 12 * 1.2f * 1.2f, generator.GetCoinsForDeathInfo(CharacterType.Shark), 2);
        // Asking directly for stage 3 gives 5 × 1.4 × 1.4 = 9.8 for this dancer.
        Assert.Equal(5f * 1.4f * 1.4f, generator.CalculateMoneyForDeath(3, CharacterType.HipsterGirl), 3);
    }

    [Fact]
    public void MoneyRainHitsTheDancersForItsTimeOnly()
    {
        using var game = new TestGame();
        var hits = 0;
        // Counts hits through the static event; the handler is removed in finally.
        System.Action<Vector3, float> onHit = (position, damage) => hits++;
        Level.OnMoneyRainDamageApply += onHit;
        try
        {
            game.Run("wait 1");
            ProposalManager.Instance.StartMoneyRain();
            game.Run("wait 12");
            // Ten hits a second, each a twentieth of the dancer's health, while there is a dancer.
            Assert.InRange(hits, 60, 100);
            Assert.InRange(StatisticsManager.Instance.LevelCurrentProgress, 3, 4);
            var rainHits = hits;
            // Three more seconds bring no new hits, which shows the rain has ended.
            game.Run("wait 3");
            Assert.Equal(rainHits, hits);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            Level.OnMoneyRainDamageApply -= onHit;
        }
    }
}
