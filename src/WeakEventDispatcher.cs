/*
 * Registry of weakly held one-argument actions: Subscribe wraps each action in a WeakAction, and
 * Dispatch invokes each enumerated entry in turn with the given value.
 */
using System;
using System.Collections.Generic;
using Svelto.WeakEvents;

internal abstract class WeakEventDispatcher<T0> : WeakActionRegistry<WeakAction<T0>> {
	protected WeakEventDispatcher() {
	}

	public void Subscribe(EventDispatcher4 dispatcher, Action<T0> action, Action<Exception> onError) {
		base.Subscribe(dispatcher, new WeakAction<T0>(action), onError);
	}

	public void Dispatch(T0 value) {
		IEnumerator<WeakAction<T0>> entries = EnumerateEntries().GetEnumerator();
		while (entries.MoveNext()) {
			entries.Current.Invoke(value);
		}
	}
}
