/*
 * Checks the timer: a looping timer finishes and restarts, and a timed event fires once per run
 * and again after the timer is started again.
 */
using Xunit;

public class TimerTests
{
    [Fact]
    public void FinishesOnceItsTimeHasPassedAndLoopsAgain()
    {
        var timer = new Timer(1f, true);
        int finished = 0;
        timer.OnFinished += t => finished++;
        timer.Start();
        for (int i = 0; i < 5; i++)
            timer.Update(0.25f);
        // Five quarter-second updates don't finish it yet; the sixth does.
        Assert.Equal(0, finished);
        timer.Update(0.25f);
        Assert.Equal(1, finished);
        Assert.True(timer.IsStarted);
        // Being a looping timer, it stays started with its time back at zero after finishing.
        Assert.Equal(0f, timer.CurrentTime);
    }

    [Fact]
    public void EventFiresOncePerRun()
    {
        var timer = new Timer(1f, false);
        int fired = 0;
        timer.AddEvent("half", 0.5f, t => fired++);
        timer.Start();
        timer.Update(0.6f);
        // Passing the event's mark again in the same run does not fire it a second time.
        timer.Update(0.6f);
        Assert.Equal(1, fired);
        timer.Update(0.1f);
        Assert.True(timer.IsFinished);
        // Starting again arms the event for a new run, so it fires a second time.
        timer.Start();
        timer.Update(0.6f);
        Assert.Equal(2, fired);
    }
}
