/*
 * Counts down a number of seconds by the UTC wall clock and raises two events: one when the
 * finished state flips, and one when the whole seconds left change. SetDuration starts it; until
 * then Tick does nothing. The four add and remove methods update the listener delegates in a
 * compare-and-swap retry loop, so concurrent subscriptions from different threads are not
 * overwritten.
 */
#region Using Directives

using System;
using System.Threading;

#endregion

sealed class CountdownTimer
{
    public void AddStateChanged(Action listener)
    {
        Action current = stateChanged;
        Action previous;

        do {
            previous = current;
            // If another thread replaced the delegate after it was read, CompareExchange returns
            // that newer value, and the loop retries from it.
            current = Interlocked.CompareExchange(ref stateChanged, previous + listener, previous);
        } while (current != previous);
    }

    public void RemoveStateChanged(Action listener)
    {
        Action current = stateChanged;
        Action previous;

        do {
            previous = current;
            current = Interlocked.CompareExchange(ref stateChanged, previous - listener, previous);
        } while (current != previous);
    }

    public void AddSecondsChanged(Action<int> listener)
    {
        Action<int> current = secondsChanged;
        Action<int> previous;

        do {
            previous = current;
            current = Interlocked.CompareExchange(ref secondsChanged, previous + listener, previous);
        } while (current != previous);
    }

    public void RemoveSecondsChanged(Action<int> listener)
    {
        Action<int> current = secondsChanged;
        Action<int> previous;

        do {
            previous = current;
            current = Interlocked.CompareExchange(ref secondsChanged, previous - listener, previous);
        } while (current != previous);
    }

    public void SetDuration(double seconds)
    {
        remainingSeconds = seconds;
        lastTick = DateTime.UtcNow;
        isRunning = true;
        // A duration of zero or less makes finished true right away and raises stateChanged within
        // this call.
        var finished = IsFinished();

        if (finished != wasFinished) {
            wasFinished = finished;
            stateChanged();
        }
    }

    public bool IsFinished()
    {
        return remainingSeconds <= 0 && isRunning;
    }

    public void Tick(float deltaTime)
    {
        if (isRunning) {
            DateTime now = DateTime.UtcNow;
            // Elapsed time is measured on the UTC clock between calls, not taken from deltaTime.
            float time = Convert.ToSingle((now - lastTick).TotalSeconds);
            lastTick = now;

            if (remainingSeconds > 0) {
                remainingSeconds -= time;
            }

            // get state
            bool finished = IsFinished();

            // if different state, call event
            if (finished != wasFinished) {
                wasFinished = finished;
                stateChanged();
            }

            var secondsLeft = GetSecondsLeft();

            // Once the count reaches 0, lastSeconds stays 0, so this fires on every later tick.
            if (secondsLeft != lastSeconds || lastSeconds == 0) {
                lastSeconds = secondsLeft;
                secondsChanged(lastSeconds);
            }
        }
    }

    int GetSecondsLeft()
    {
        // Rounds up: 2.3 gives 3, 0.4 gives 1, -0.2 gives 0.
        return (int) Math.Ceiling(remainingSeconds);
    }

    Action stateChanged = delegate { };

    Action<int> secondsChanged = delegate { };

    bool isRunning;

    bool wasFinished;

    double remainingSeconds = double.MaxValue;

    int lastSeconds;

    DateTime lastTick;
}
