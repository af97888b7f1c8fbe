/*
 * Plays a new player through the whole tutorial sequence with typed commands and checks each
 * step's popup, hint, finger and pause state. The steps come in order: cat, tap, swipe, character
 * upgrade, a subscription offer, then the mansion tutorial. A final restart checks that nothing
 * comes back once every step has passed.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ANewPlayerGoesThroughTheCatTapSwipeUpgradeAndMansionTutorialsOnce()
    {
        using var game = new TestGame(newPlayer: true);
        var tutorials = TutorialManager.Instance;
        var output = game.Run("wait 1", "show");
        Assert.Contains("[popup Cat]", output);
        Assert.Contains("sprite <announcer_taptostart>", output);
        // The game stays paused until the cat popup is dismissed.
        Assert.True(GameManager.Instance.IsGamePaused);

        output = game.Run("click cat", "wait 1", "show");
        Assert.True(tutorials.IsTutorialPass(TutorialKeys.FIRST_CAT));
        Assert.Equal(TutorialKeys.TAP, tutorials.CurrentTutorialKey);
        // Carriage returns are removed so that multi-line matches work with either line ending.
        Assert.Contains("tap_finger\n        fingerAnimation {tap}", output.Replace("\r", ""));
        Assert.Contains("sprite <announcer_tap>", output);

        for (int i = 0; i < 5; i++)
            game.Run("tap 300 500");
        game.Run("wait 2");
        Assert.True(tutorials.IsTutorialPass(TutorialKeys.TAP));
        Assert.False(GameManager.Instance.IsGamePaused);
        Assert.Null(tutorials.GetFinger("tap_finger"));
        Assert.Equal(TutorialKeys.SWIPE, tutorials.CurrentTutorialKey);
        Assert.Contains("swipe_finger\n        fingerAnimation {swipe}", game.Run("show").Replace("\r", ""));

        game.Run("wait 1");
        for (int i = 0; i < 3; i++)
            game.Run("swipe 100 500 300 500");
        game.Run("wait 2");
        Assert.True(tutorials.IsTutorialPass(TutorialKeys.SWIPE));
        Assert.Null(tutorials.GetFinger("swipe_finger"));
        Assert.Equal(TutorialKeys.CHARACTER_UPGRADE, tutorials.CurrentTutorialKey);

        // No upgrade to buy yet (4 coins): the character-upgrade tutorial waits for new upgrades.
        Assert.Null(tutorials.GetFinger("upgrade_button_finger"));
        var stats = StatisticsManager.Instance;
        stats.Coins = 100;
        // With enough coins and a new stage there is an upgrade to buy, so the upgrade finger
        // appears.
        stats.LevelStage = 2;
        output = game.Run("wait 1", "show").Replace("\r", "");
        Assert.Contains("upgrade [button]\n          upgrade_button_finger", output);
        Assert.Contains("hint \"Second\"", output);
        output = game.Run("click upgrade", "wait 1", "show").Replace("\r", "");
        Assert.Null(tutorials.GetFinger("upgrade_button_finger"));
        Assert.Contains("hint \"Third\"", output);
        // The buy finger stands on the bills upgrade's button.
        Assert.Equal("money_count", tutorials.GetFinger("denomination_upgrade_button_finger").transform.parent.parent.name);
        game.Run("click cat", "wait 1", "click " + Menu + "Sliding Menu/Upgrade/money_count/buy", "wait 1");
        Assert.True(tutorials.IsTutorialPass(TutorialKeys.CHARACTER_UPGRADE));
        Assert.True(tutorials.IsTutorialSequencePass);

        // The first subscription offer follows the tutorial sequence.
        game.Run("wait 1", "click GUI Camera/GUI/Popups/AutoRenewableSubscriptionStartPopup/close", "wait 1");
        // The stage that opens the prestige reset starts the mansion tutorial (under a fade): the
        // mansion button, the prestige button, the reset, then a mansion upgrade.
        stats.LevelStage = 10;
        output = game.Run("wait 1", "show").Replace("\r", "");
        Assert.Equal(TutorialKeys.HOUSE, tutorials.CurrentTutorialKey);
        Assert.Contains("fade <fade>", output);
        Assert.Contains("hint \"Eighth\"", output);
        Assert.Contains("house [button]\n          house_button_finger", output);
        output = game.Run("click house", "wait 1", "show").Replace("\r", "");
        Assert.Contains("hint \"Ninth\"", output);
        Assert.Contains("house_reset_button_finger", output);
        output = game.Run("click prestige", "wait 1", "click reset", "wait 1", "show");
        Assert.True(tutorials.IsTutorialPass(TutorialKeys.HOUSE));
        Assert.Contains("hint \"Tenth\"", output);
        Assert.Contains("house_upgrade_button_finger", output);
        game.Run("click " + Menu + "Sliding Menu/House/house/buy", "wait 1");
        // Buying the mansion upgrade ends the sequence, and the fingers and the fade go with it.
        Assert.Null(tutorials.CurrentTutorialKey);
        output = game.Run("show");
        Assert.DoesNotContain("_finger", output);
        Assert.DoesNotContain("fade <fade>", output);

        game.Restart();
        output = game.Run("wait 1", "show");
        Assert.DoesNotContain("[popup Cat]", output);
        Assert.DoesNotContain("_finger", output);
        Assert.Null(TutorialManager.Instance.CurrentTutorialKey);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// The path prefix of the game screen, used to click buttons inside the sliding menu.
    /// </summary>
    const string Menu = "GUI Camera/GUI/Game Screen/";
}
