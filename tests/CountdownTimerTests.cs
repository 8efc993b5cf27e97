/*
 * Checks that a CountdownTimer given a zero duration finishes at once and raises its state-changed
 * callback exactly once.
 */
using Xunit;

public class CountdownTimerTests
{
    [Fact]
    public void ZeroDurationFinishesAtOnceAndReportsTheChange()
    {
        var timer = new CountdownTimer();
        int changes = 0;
        timer.AddStateChanged(() => changes++);

        Assert.False(timer.IsFinished());
        timer.SetDuration(0);

        Assert.True(timer.IsFinished());
        Assert.Equal(1, changes);
    }
}
