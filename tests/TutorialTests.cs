using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ANewPlayerGoesThroughTheCatTapAndSwipeTutorialsOnce()
    {
        using var game = new TestGame(newPlayer: true);
        var tutorials = TutorialManager.Instance;
        var output = game.Run("wait 1", "show");
        Assert.Contains("[popup Cat]", output);
        Assert.Contains("sprite <announcer_taptostart>", output);
        Assert.True(GameManager.Instance.IsGamePaused);

        output = game.Run("click cat", "wait 1", "show");
        Assert.True(tutorials.IsTutorialPass(TutorialKeys.FIRST_CAT));
        Assert.Equal(TutorialKeys.TAP, tutorials.CurrentTutorialKey);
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

        game.Restart();
        output = game.Run("wait 1", "show");
        Assert.DoesNotContain("[popup Cat]", output);
        Assert.DoesNotContain("_finger", output);
        Assert.Equal(TutorialKeys.CHARACTER_UPGRADE, TutorialManager.Instance.CurrentTutorialKey);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
