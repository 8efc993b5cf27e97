/*
 * Keeps three multicast listener delegates, each with subscribe, unsubscribe and notify methods.
 * SubscribeHealth, SubscribeScore and SubscribeDeath feed scoreListeners, timerListeners and
 * levelListeners, and NotifyHealth, NotifyScore and NotifyDeath invoke those same fields.
 * Subscribing and unsubscribing use lock-free compare-and-swap loops, and each notify method skips
 * a field that is null.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal sealed class NotificationEvents : EventComponentBase, INotificationListener
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<int> scoreListeners;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<int, uint> timerListeners;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<int> levelListeners;

	public void SubscribeHealth(Action<int> a)
	{
		// Take a snapshot, combine, then CompareExchange only if the field is unchanged. On a race
		// the loop retries with the value the other thread wrote. The other five subscribe and
		// unsubscribe methods follow the same pattern.
		Action<int> action = this.scoreListeners;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.scoreListeners, (Action<int>)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	public void UnsubscribeHealth(Action<int> a)
	{
		// Delegate.Remove drops the last matching entry and yields null once the list is empty,
		// which the notify methods check for.
		Action<int> action = this.scoreListeners;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.scoreListeners, (Action<int>)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	public void SubscribeScore(Action<int, uint> a)
	{
		Action<int, uint> action = this.timerListeners;
		Action<int, uint> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int, uint>>(ref this.timerListeners, (Action<int, uint>)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	public void UnsubscribeScore(Action<int, uint> a)
	{
		Action<int, uint> action = this.timerListeners;
		Action<int, uint> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int, uint>>(ref this.timerListeners, (Action<int, uint>)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	public void SubscribeDeath(Action<int> a)
	{
		Action<int> action = this.levelListeners;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.levelListeners, (Action<int>)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	public void UnsubscribeDeath(Action<int> a)
	{
		Action<int> action = this.levelListeners;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.levelListeners, (Action<int>)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	public void NotifyHealth(int weaponId)
	{
		// With no subscribers the field is null, and nothing is called.
		if (this.scoreListeners != null)
		{
			this.scoreListeners(weaponId);
		}
	}

	public void NotifyScore(int weaponId, uint reloadTime)
	{
		if (this.timerListeners != null)
		{
			// Both arguments go unchanged to every score subscriber, in subscription order.
			this.timerListeners(weaponId, reloadTime);
		}
	}

	public void NotifyDeath(int weaponId)
	{
		if (this.levelListeners != null)
		{
			this.levelListeners(weaponId);
		}
	}
}
