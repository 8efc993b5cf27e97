/*
 * Routes combat notifications by integer id. Listeners register per id in one of six dictionaries,
 * one carrying a float and five parameterless, and a Raise call invokes whatever multicast
 * delegate is stored for that id. A handler has an effect only if it is registered before the
 * raise. Removal requires that the id was registered at least once.
 */
using System.Collections.Generic;

internal sealed class CombatEventHub
{
	/// <summary>
	/// Does nothing for an unknown id, or for an id whose handlers have all been removed, since
	/// removal leaves the key mapped to a null delegate.
	/// </summary>
	public void RaiseFloat(int id, float value)
	{
		if (this.floatHandlers.ContainsKey(id) && this.floatHandlers[id] != null)
		{
			this.floatHandlers[id](value);
		}
	}

	public void RaiseA(int id)
	{
		if (this.handlersA.ContainsKey(id) && this.handlersA[id] != null)
		{
			this.handlersA[id]();
		}
	}

	public void RaiseC(int id)
	{
		if (this.handlersD.ContainsKey(id) && this.handlersD[id] != null)
		{
			this.handlersD[id]();
		}
	}

	public void RaiseB(int id)
	{
		if (this.handlersB.ContainsKey(id) && this.handlersB[id] != null)
		{
			this.handlersB[id]();
		}
	}

	public void RaiseD(int id)
	{
		if (this.handlersC.ContainsKey(id) && this.handlersC[id] != null)
		{
			this.handlersC[id]();
		}
	}

	public void RaiseE(int id)
	{
		if (this.handlersE.ContainsKey(id) && this.handlersE[id] != null)
		{
			this.handlersE[id]();
		}
	}

	/// <summary>
	/// The first handler for an id creates the entry; later ones are combined into a multicast
	/// delegate, so adding the same handler twice makes it run twice per raise.
	/// </summary>
	public void AddFloatHandler(int id, CombatEventHub.FloatCallback handler)
	{
		if (!this.floatHandlers.ContainsKey(id))
		{
			this.floatHandlers.Add(id, handler);
		}
		else
		{
			this.floatHandlers[id] += handler;
		}
	}

	/// <summary>
	/// Reading the indexer throws KeyNotFoundException for an id never added. Removing the only
	/// handler stores null, e.g. add X then remove X leaves the id mapped to null, which RaiseFloat
	/// skips.
	/// </summary>
	public void RemoveFloatHandler(int id, CombatEventHub.FloatCallback handler)
	{
		this.floatHandlers[id] -= handler;
	}

	public void AddHandlerA(int id, CombatEventHub.ActionCallbackA handler)
	{
		if (!this.handlersA.ContainsKey(id))
		{
			this.handlersA.Add(id, handler);
		}
		else
		{
			this.handlersA[id] += handler;
		}
	}

	/// <summary>
	/// Same rule as RemoveFloatHandler: the id must already exist in handlersA.
	/// </summary>
	public void RemoveHandlerA(int id, CombatEventHub.ActionCallbackA handler)
	{
		this.handlersA[id] -= handler;
	}

	public void AddHandlerD(int id, CombatEventHub.ActionCallbackD handler)
	{
		if (!this.handlersD.ContainsKey(id))
		{
			this.handlersD.Add(id, handler);
		}
		else
		{
			this.handlersD[id] += handler;
		}
	}

	public void RemoveHandlerD(int id, CombatEventHub.ActionCallbackD handler)
	{
		this.handlersD[id] -= handler;
	}

	public void AddHandlerB(int id, CombatEventHub.ActionCallbackB handler)
	{
		if (!this.handlersB.ContainsKey(id))
		{
			this.handlersB.Add(id, handler);
		}
		else
		{
			this.handlersB[id] += handler;
		}
	}

	public void RemoveHandlerB(int id, CombatEventHub.ActionCallbackB handler)
	{
		this.handlersB[id] -= handler;
	}

	public void AddHandlerC(int id, CombatEventHub.ActionCallbackC handler)
	{
		if (!this.handlersC.ContainsKey(id))
		{
			this.handlersC.Add(id, handler);
		}
		else
		{
			this.handlersC[id] += handler;
		}
	}

	public void RemoveHandlerC(int id, CombatEventHub.ActionCallbackC handler)
	{
		this.handlersC[id] -= handler;
	}

	public void AddHandlerE(int id, CombatEventHub.ActionCallbackE handler)
	{
		if (!this.handlersE.ContainsKey(id))
		{
			this.handlersE.Add(id, handler);
		}
		else
		{
			this.handlersE[id] += handler;
		}
	}

	public void RemoveHandlerE(int id, CombatEventHub.ActionCallbackE handler)
	{
		this.handlersE[id] -= handler;
	}

	/// <summary>
	/// Entries are never deleted here; an id keeps its key even when its delegate becomes null.
	/// </summary>
	private Dictionary<int, CombatEventHub.FloatCallback> floatHandlers = new Dictionary<int, CombatEventHub.FloatCallback>();

	private Dictionary<int, CombatEventHub.ActionCallbackA> handlersA = new Dictionary<int, CombatEventHub.ActionCallbackA>();

	private Dictionary<int, CombatEventHub.ActionCallbackB> handlersB = new Dictionary<int, CombatEventHub.ActionCallbackB>();

	private Dictionary<int, CombatEventHub.ActionCallbackD> handlersD = new Dictionary<int, CombatEventHub.ActionCallbackD>();

	private Dictionary<int, CombatEventHub.ActionCallbackC> handlersC = new Dictionary<int, CombatEventHub.ActionCallbackC>();

	private Dictionary<int, CombatEventHub.ActionCallbackE> handlersE = new Dictionary<int, CombatEventHub.ActionCallbackE>();

	public delegate void ActionCallbackA();

	public delegate void FloatCallback(float value);

	public delegate void ActionCallbackB();

	public delegate void ActionCallbackC();

	public delegate void ActionCallbackD();

	public delegate void ActionCallbackE();
}
