/*
 * Holds a multicast chain of GameObject callbacks. Handlers are added and removed with a lock-free
 * compare-and-swap loop, and Broadcast calls the current chain. The chain starts from a shared
 * no-op delegate, so removing every added handler still leaves a callable delegate.
 */
using System;
using UnityEngine;

internal sealed class GameObjectBroadcaster
{
	private static Action<GameObject> emptyHandler;

	private Action<GameObject> handlers;

	public GameObjectBroadcaster()
	{
		if (GameObjectBroadcaster.emptyHandler == null)
		{
			GameObjectBroadcaster.emptyHandler = new Action<GameObject>(GameObjectBroadcaster.IgnoreGameObject);
		}
		this.handlers = GameObjectBroadcaster.emptyHandler;
	}

	public void AddHandler(Action<GameObject> a)
	{
		Action<GameObject> action = this.handlers;
		Action<GameObject> action2;
		do
		{
			action2 = action;
			// Combine builds a new chain, and CompareExchange stores it only if handlers still
			// equals the snapshot; otherwise the loop retries with the value another thread wrote,
			// so no concurrent change is lost.
			action = System.Threading.Interlocked.CompareExchange<Action<GameObject>>(ref this.handlers, (Action<GameObject>)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	public void RemoveHandler(Action<GameObject> a)
	{
		Action<GameObject> action = this.handlers;
		Action<GameObject> action2;
		do
		{
			action2 = action;
			action = System.Threading.Interlocked.CompareExchange<Action<GameObject>>(ref this.handlers, (Action<GameObject>)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	public void Broadcast(GameObject go)
	{
		this.handlers(go);
	}

	private static void IgnoreGameObject(GameObject gameObject)
	{
	}
}
