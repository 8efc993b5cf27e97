/*
 * Registry of weak actions: AddWeakListener wraps an Action and subscribes it with a dispatcher
 * and an exception callback, and InvokeAll invokes every entry in enumeration order.
 */
using System;
using System.Collections.Generic;
using Svelto.WeakEvents;

internal abstract class WeakEventBroadcaster : WeakActionRegistry<WeakAction>
{
    protected WeakEventBroadcaster()
    {
    }

    public void AddWeakListener(EventDispatcher4 dispatcher, Action action, Action<Exception> exceptionCallback)
    {
        this.Subscribe(dispatcher, new WeakAction(action), exceptionCallback);
    }

    public void InvokeAll()
    {
        IEnumerator<WeakAction> enumerator = this.EnumerateEntries().GetEnumerator();
        while (enumerator.MoveNext())
        {
            enumerator.Current.Invoke();
        }
    }
}
