/*
 * Parameterless multicast event. Listeners are added and removed with a compare-and-exchange retry
 * loop, and Raise calls them synchronously in subscription order. The field starts from a shared
 * no-op delegate, so Raise needs no null check.
 */
using System;
using System.Threading;

internal sealed class VoidEvent
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Action listeners;

    private static Action emptyListener;

    public VoidEvent()
    {
        if (emptyListener == null)
        {
            emptyListener = new Action(NoOp);
        }

        listeners = emptyListener;
    }

    public void AddListener(Action listener)
    {
        Action seen = listeners;
        Action expected;

        do
        {
            expected = seen;
            // The loop ends once the swap finds the delegate it combined from; otherwise it
            // retries from the newer value.
            seen = Interlocked.CompareExchange(ref listeners, (Action)Delegate.Combine(expected, listener), seen);
        }
        while ((object)seen != expected);
    }

    public void RemoveListener(Action listener)
    {
        Action seen = listeners;
        Action expected;

        do
        {
            expected = seen;
            // Delegate.Remove takes out the last occurrence of the listener, and an absent
            // listener changes nothing.
            seen = Interlocked.CompareExchange(ref listeners, (Action)Delegate.Remove(expected, listener), seen);
        }
        while ((object)seen != expected);
    }

    public void Raise()
    {
        listeners();
    }

    private static void NoOp()
    {
    }
}
