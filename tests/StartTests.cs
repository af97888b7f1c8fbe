using Xunit;

public class StartTests
{
    [Fact]
    public void ShowListsTheSceneAndBadCommandsPrintOneLineErrors()
    {
        using var game = new TestGame();
        var output = game.Run("wait 1", "show", "jump", "tap 1", "wait x");
        Assert.Contains("Managers", output);
        Assert.Contains("error: unknown command 'jump'", output);
        Assert.Contains("error: 'tap' takes 2 arguments", output);
        Assert.Contains("error: 'wait' needs a number", output);
    }
}
