/*
 * Adapts the ITicker interface onto a single TickBehaviour, reusing one found in the scene or
 * creating a new GameObject to host it.
 */
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class LegacyTickerAdapter : ITicker
{
	public LegacyTickerAdapter()
	{
		this.tickBehaviour = UnityEngine.Object.FindObjectOfType<TickBehaviour>();
		if (this.tickBehaviour == null)
		{
			GameObject gameObject = new GameObject(StringLookup.Lookup(1458769729));
			this.tickBehaviour = gameObject.AddComponent<TickBehaviour>();
		}
	}

	/// <summary>
	/// The checks are independent, so an object implementing several tick interfaces joins each
	/// matching list; Remove mirrors this to undo every registration.
	/// </summary>
	public void Add(ITickableBase tickable)
	{
		if (tickable is ITickable)
		{
			this.tickBehaviour.Add(tickable as ITickable);
		}
		if (tickable is IPhysicallyTickable)
		{
			this.tickBehaviour.AddPhysic(tickable as IPhysicallyTickable);
		}
		if (tickable is ILateTickable)
		{
			this.tickBehaviour.AddLate(tickable as ILateTickable);
		}
	}

	public void Remove(ITickableBase tickable)
	{
		if (tickable is ITickable)
		{
			this.tickBehaviour.Remove(tickable as ITickable);
		}
		if (tickable is IPhysicallyTickable)
		{
			this.tickBehaviour.RemovePhysic(tickable as IPhysicallyTickable);
		}
		if (tickable is ILateTickable)
		{
			this.tickBehaviour.RemoveLate(tickable as ILateTickable);
		}
	}

	private readonly TickBehaviour tickBehaviour;
}
