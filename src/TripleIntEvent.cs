/*
 * Event with three int arguments; Subscribe and Unsubscribe swap the delegate list atomically with
 * Interlocked.CompareExchange.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal sealed class TripleIntEvent
{
	/// <summary>
	/// Starts as an empty delegate that callers hold no reference to, so Raise can invoke it
	/// without a null check.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<int, int, int> handlers = (Action<int, int, int>)delegate
	{
	};

	public void Subscribe(Action<int, int, int> handler)
	{
		Action<int, int, int> current = handlers;
		Action<int, int, int> previous;
		do
		{
			previous = current;
			// CompareExchange returns the field's value from before the call; if another thread
			// changed it in the meantime, the loop retries with that newer list.
			current = Interlocked.CompareExchange(ref handlers, (Action<int, int, int>)Delegate.Combine(previous, handler), current);
		}
		while ((object)current != previous);
	}

	public void Unsubscribe(Action<int, int, int> handler)
	{
		Action<int, int, int> current = handlers;
		Action<int, int, int> previous;
		do
		{
			previous = current;
			current = Interlocked.CompareExchange(ref handlers, (Action<int, int, int>)Delegate.Remove(previous, handler), current);
		}
		while ((object)current != previous);
	}

	internal void Raise(int first, int second, int third)
	{
		handlers(first, second, third);
	}
}
