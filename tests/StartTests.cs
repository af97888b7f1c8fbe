/*
 * Checks that malformed typed commands each print a single error line and that the run goes on to
 * the next command.
 */
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void BadCommandsPrintOneLineErrorsAndAreSkipped()
    {
        using var game = new TestGame();
        // The four commands fail in four different ways: unknown name, wrong argument count, a
        // non-number argument, and a click target that does not exist.
        var output = game.Run("jump", "tap 1", "wait x", "click nothing_here");
        Assert.Equal(new[]
        {
            "error: unknown command 'jump'",
            "error: 'tap' takes 2 arguments",
            "error: 'wait' needs a number at place 1",
            "error: no active object 'nothing_here'",
        }, output.TrimEnd().Split('\n').Select(l => l.TrimEnd('\r')));
    }
}
