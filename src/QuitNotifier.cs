/*
 * Creates a scene object carrying a quit listener that points back here, and lets code subscribe
 * handlers that RaiseQuit invokes together.
 */
using System;
using System.Threading;
using UnityEngine;

internal sealed class QuitNotifier
{
	public QuitNotifier()
	{
		GameObject gameObject = new GameObject(StringLookup.Lookup(1458733004));
		QuitListener quitListener = gameObject.AddComponent<QuitListener>();
		quitListener.quitListenerManager = this;
	}

	public void RaiseQuit()
	{
		this.onQuit();
	}

	public void Subscribe(Action action)
	{
		this.AddHandler(action);
	}

	public void Unsubscribe(Action action)
	{
		this.RemoveHandler(action);
	}

	private void AddHandler(Action action)
	{
		Action action2 = this.onQuit;
		// Retries until no other thread has replaced the delegate between the read and the swap,
		// so a concurrent add or remove is not lost.
		for (;;)
		{
			Action action3 = action2;
			action2 = Interlocked.CompareExchange<Action>(ref this.onQuit, (Action)Delegate.Combine(action3, action), action2);
			if (action2 == action3)
			{
				break;
			}
		}
	}

	private void RemoveHandler(Action action)
	{
		Action action2 = this.onQuit;
		for (;;)
		{
			Action action3 = action2;
			action2 = Interlocked.CompareExchange<Action>(ref this.onQuit, (Action)Delegate.Remove(action3, action), action2);
			if (action2 == action3)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Starts as a no-op so RaiseQuit has something to call when no handlers are subscribed.
	/// </summary>
	private Action onQuit = delegate()
	{
	};
}
