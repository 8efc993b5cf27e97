/*
 * Three independent multicast events: item added and item removed, each carrying an int index and
 * an ItemDescriptor, and crosshair changed. Each field starts as an empty lambda, so its Raise
 * method can call it without a null check. Each subscribe and unsubscribe method updates only its
 * own field with a compare-and-exchange retry loop, so concurrent updates to one event don't lose
 * listeners.
 */
using Simulation.Hardware.Weapons;
using System;
using System.Threading;

internal sealed class InventoryEvents
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Action<int, ItemDescriptor> itemAdded = new Action<int, ItemDescriptor>((a, b) => { });

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Action<int, ItemDescriptor> itemRemoved = new Action<int, ItemDescriptor>((a, b) => { });

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Action<CrosshairType> crosshairChanged = new Action<CrosshairType>(a => { });

    public void SubscribeItemAdded(Action<int, ItemDescriptor> listener)
    {
        var action = itemAdded;
        Action<int, ItemDescriptor> action2;

        // If another thread changed the field between the read and the swap, CompareExchange
        // returns that newer delegate. The loop then combines again from it until the swap
        // succeeds.
        do
        {
            action2 = action;
            action = Interlocked.CompareExchange(ref itemAdded, (Action<int, ItemDescriptor>)System.Delegate.Combine(action2, listener), action);
        }
        while ((object)action != action2);
    }

    public void UnsubscribeItemAdded(Action<int, ItemDescriptor> listener)
    {
        var action = itemAdded;
        Action<int, ItemDescriptor> action2;

        // Delegate.Remove takes out the last occurrence of the listener. An unsubscribed listener
        // leaves the field as it was.
        do
        {
            action2 = action;
            action = Interlocked.CompareExchange(ref itemAdded, (Action<int, ItemDescriptor>)System.Delegate.Remove(action2, listener), action);
        }
        while ((object)action != action2);
    }

    public void SubscribeItemRemoved(Action<int, ItemDescriptor> listener)
    {
        var action = itemRemoved;
        Action<int, ItemDescriptor> action2;

        do
        {
            action2 = action;
            action = Interlocked.CompareExchange(ref itemRemoved, (Action<int, ItemDescriptor>)System.Delegate.Combine(action2, listener), action);
        }
        while ((object)action != action2);
    }

    public void UnsubscribeItemRemoved(Action<int, ItemDescriptor> listener)
    {
        var action = itemRemoved;
        Action<int, ItemDescriptor> action2;

        do
        {
            action2 = action;
            action = Interlocked.CompareExchange(ref itemRemoved, (Action<int, ItemDescriptor>)System.Delegate.Remove(action2, listener), action);
        }
        while ((object)action != action2);
    }

    public void SubscribeCrosshairChanged(Action<CrosshairType> listener)
    {
        var action = crosshairChanged;
        Action<CrosshairType> action2;

        do
        {
            action2 = action;
            action = Interlocked.CompareExchange(ref crosshairChanged, (Action<CrosshairType>)System.Delegate.Combine(action2, listener), action);
        }
        while ((object)action != action2);
    }

    public void UnsubscribeCrosshairChanged(Action<CrosshairType> listener)
    {
        var action = crosshairChanged;
        Action<CrosshairType> action2;

        do
        {
            action2 = action;
            action = Interlocked.CompareExchange(ref crosshairChanged, (Action<CrosshairType>)System.Delegate.Remove(action2, listener), action);
        }
        while ((object)action != action2);
    }

    /// <summary>
    /// Listeners run synchronously on the caller's thread. An exception from one listener stops the
    /// rest of the invocation list and reaches the caller.
    /// </summary>
    public void RaiseItemAdded(int index, ItemDescriptor item)
    {
        this.itemAdded(index, item);
    }

    public void RaiseItemRemoved(int index, ItemDescriptor item)
    {
        this.itemRemoved(index, item);
    }

    public void RaiseCrosshairChanged(CrosshairType crosshair)
    {
        this.crosshairChanged(crosshair);
    }
}
