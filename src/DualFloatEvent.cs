/*
 * Multicast event that carries two floats. Listeners are combined into one delegate, which Raise
 * calls in subscription order. The field starts as a shared no-op, so Raise can call it without a
 * null check even after every listener is removed.
 */
using System;

internal sealed class DualFloatEvent
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Action<float, float> listeners;

    private static Action<float, float> emptyListener;

    public DualFloatEvent()
    {
        // The no-op is created on first construction and then reused by every instance.
        if (emptyListener == null)
        {
            emptyListener = new Action<float, float>(NoOp);
        }

        this.listeners = emptyListener;
    }

    public void AddListener(Action<float, float> listener)
    {
        var action = this.listeners;
        Action<float, float> action2;

        // CompareExchange stores the combined delegate only if the field still holds the value
        // that was read. Otherwise it returns the newer value and the loop combines again from
        // that.
        do
        {
            action2 = action;
            action = System.Threading.Interlocked.CompareExchange(ref this.listeners, (Action<float, float>)System.Delegate.Combine(action2, listener), action);
        }
        while ((object)action != action2);
    }

    public void RemoveListener(Action<float, float> listener)
    {
        var action = this.listeners;
        Action<float, float> action2;

        // Delegate.Remove drops the last occurrence of the listener. An unknown listener leaves
        // the field unchanged.
        do
        {
            action2 = action;
            action = System.Threading.Interlocked.CompareExchange(ref this.listeners, (Action<float, float>)System.Delegate.Remove(action2, listener), action);
        }
        while ((object)action != action2);
    }

    public void Raise(float first, float second)
    {
        this.listeners(first, second);
    }

    private static void NoOp(float first, float second)
    {
    }
}
