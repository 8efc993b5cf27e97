/*
 * Two-argument signal over WeakActionRegistry: Subscribe wraps each Action in a WeakAction before
 * registering it, and Dispatch invokes every enumerated entry with both arguments in order.
 */
using System;
using System.Collections.Generic;
using Svelto.WeakEvents;

internal abstract class WeakActionSignal<T0, T1> : WeakActionRegistry<WeakAction<T0, T1>>
{
	protected WeakActionSignal()
	{
	}

	public void Subscribe(EventDispatcher4 dispatcher, Action<T0, T1> action, Action<Exception> onError)
	{
		base.Subscribe(dispatcher, new WeakAction<T0, T1>(action), onError);
	}

	public void Dispatch(T0 first, T1 second)
	{
		IEnumerator<WeakAction<T0, T1>> enumerator = this.EnumerateEntries().GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.Invoke(first, second);
		}
	}
}
