/// <summary>
/// Event hub with seven channels. Each channel has a delegate field, an Add and a Remove method,
/// and a Raise method. Every field starts as an empty delegate, so the Raise methods invoke without
/// a null check even when nobody has subscribed. Add and Remove swap the field in a lock-free
/// compare-and-exchange retry loop, so concurrent subscription changes are not lost.
/// RaiseItemSelected is the only one that builds its argument, wrapping the id and name with the
/// three injected services, which must be set before it runs.
/// </summary>
internal sealed class PlayerEventHub {
	System.Action<LoadRequest> refreshed;
	System.Action<ChannelInfo> itemSelected;
	System.Action<LoadRequest> completed;
	System.Action<int,int> progressChanged;
	System.Action<int> countChanged;
	System.Action<WeaponTargetData> opened;
	System.Action<WeaponTargetData> closed;
	/// <summary>
	/// Seeds each channel with a no-op delegate. That entry stays in the invocation list after
	/// every Remove, because callers never hold these private instances and so cannot pass them to
	/// Remove.
	/// </summary>
	public PlayerEventHub()
	{
		refreshed = delegate { };
		itemSelected = delegate { };
		completed = delegate { };
		progressChanged = delegate { };
		countChanged = delegate { };
		opened = delegate { };
		closed = delegate { };
	}

	[Svelto.IoC.Inject]
	public TargetIdIndex StateRepository { private get; set; }
	[Svelto.IoC.Inject]
	public WeaponTargetMap ItemCatalog { private get; set; }
	[Svelto.IoC.Inject]
	public AiTeamService LocalData { private get; set; }

	/// <summary>
	/// Reads the current list, builds a combined copy and publishes it only if the field still
	/// holds what was read. If another thread swapped the field in between, CompareExchange returns
	/// the newer value and the loop retries with it. Delegates are immutable, so a list already
	/// read by a running Raise is never changed under it.
	/// </summary>
	public void AddRefreshed (System.Action<LoadRequest> handler)
	{
		System.Action<LoadRequest> current = refreshed;
		System.Action<LoadRequest> previous;
		do
		{
			previous = current;
			System.Action<LoadRequest> updated = (System.Action<LoadRequest>) System.Delegate.Combine((System.Delegate) previous, (System.Delegate) handler);
			// Example: thread A reads L, thread B publishes L+x, A's exchange finds L+x instead of
			// L and returns it, and A retries by combining onto L+x, so x is kept.
			current = System.Threading.Interlocked.CompareExchange<System.Action<LoadRequest>>(ref refreshed, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same retry loop as AddRefreshed but with Delegate.Remove, which drops the last matching
	/// occurrence. Removing a handler that is not subscribed leaves the list as it was, and the
	/// exchange still succeeds.
	/// </summary>
	public void RemoveRefreshed (System.Action<LoadRequest> handler)
	{
		System.Action<LoadRequest> current = refreshed;
		System.Action<LoadRequest> previous;
		do
		{
			previous = current;
			// A handler added twice needs two removals before it stops being called.
			System.Action<LoadRequest> updated = (System.Action<LoadRequest>) System.Delegate.Remove((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<LoadRequest>>(ref refreshed, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same compare-and-exchange loop as AddRefreshed, applied to the itemSelected field.
	/// </summary>
	public void AddItemSelected (System.Action<ChannelInfo> handler)
	{
		System.Action<ChannelInfo> current = itemSelected;
		System.Action<ChannelInfo> previous;
		do
		{
			previous = current;
			System.Action<ChannelInfo> updated = (System.Action<ChannelInfo>) System.Delegate.Combine((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<ChannelInfo>>(ref itemSelected, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same retry loop as RemoveRefreshed, applied to itemSelected.
	/// </summary>
	public void RemoveItemSelected (System.Action<ChannelInfo> handler)
	{
		System.Action<ChannelInfo> current = itemSelected;
		System.Action<ChannelInfo> previous;
		do
		{
			previous = current;
			System.Action<ChannelInfo> updated = (System.Action<ChannelInfo>) System.Delegate.Remove((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<ChannelInfo>>(ref itemSelected, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same compare-and-exchange loop as AddRefreshed, applied to the completed field.
	/// </summary>
	public void AddCompleted (System.Action<LoadRequest> handler)
	{
		System.Action<LoadRequest> current = completed;
		System.Action<LoadRequest> previous;
		do
		{
			previous = current;
			System.Action<LoadRequest> updated = (System.Action<LoadRequest>) System.Delegate.Combine((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<LoadRequest>>(ref completed, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same retry loop as RemoveRefreshed, applied to completed.
	/// </summary>
	public void RemoveCompleted (System.Action<LoadRequest> handler)
	{
		System.Action<LoadRequest> current = completed;
		System.Action<LoadRequest> previous;
		do
		{
			previous = current;
			System.Action<LoadRequest> updated = (System.Action<LoadRequest>) System.Delegate.Remove((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<LoadRequest>>(ref completed, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same compare-and-exchange loop, applied to the two-argument progressChanged field.
	/// </summary>
	public void AddProgressChanged (System.Action<int,int> handler)
	{
		System.Action<int,int> current = progressChanged;
		System.Action<int,int> previous;
		do
		{
			previous = current;
			System.Action<int,int> updated = (System.Action<int,int>) System.Delegate.Combine((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<int,int>>(ref progressChanged, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same retry loop as RemoveRefreshed, applied to progressChanged.
	/// </summary>
	public void RemoveProgressChanged (System.Action<int,int> handler)
	{
		System.Action<int,int> current = progressChanged;
		System.Action<int,int> previous;
		do
		{
			previous = current;
			System.Action<int,int> updated = (System.Action<int,int>) System.Delegate.Remove((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<int,int>>(ref progressChanged, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same compare-and-exchange loop, applied to countChanged.
	/// </summary>
	public void AddCountChanged (System.Action<int> handler)
	{
		System.Action<int> current = countChanged;
		System.Action<int> previous;
		do
		{
			previous = current;
			System.Action<int> updated = (System.Action<int>) System.Delegate.Combine((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<int>>(ref countChanged, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same retry loop as RemoveRefreshed, applied to countChanged.
	/// </summary>
	public void RemoveCountChanged (System.Action<int> handler)
	{
		System.Action<int> current = countChanged;
		System.Action<int> previous;
		do
		{
			previous = current;
			System.Action<int> updated = (System.Action<int>) System.Delegate.Remove((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<int>>(ref countChanged, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same compare-and-exchange loop, applied to opened.
	/// </summary>
	public void AddOpened (System.Action<WeaponTargetData> handler)
	{
		System.Action<WeaponTargetData> current = opened;
		System.Action<WeaponTargetData> previous;
		do
		{
			previous = current;
			System.Action<WeaponTargetData> updated = (System.Action<WeaponTargetData>) System.Delegate.Combine((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<WeaponTargetData>>(ref opened, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same retry loop as RemoveRefreshed, applied to opened.
	/// </summary>
	public void RemoveOpened (System.Action<WeaponTargetData> handler)
	{
		System.Action<WeaponTargetData> current = opened;
		System.Action<WeaponTargetData> previous;
		do
		{
			previous = current;
			System.Action<WeaponTargetData> updated = (System.Action<WeaponTargetData>) System.Delegate.Remove((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<WeaponTargetData>>(ref opened, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same compare-and-exchange loop, applied to closed.
	/// </summary>
	public void AddClosed (System.Action<WeaponTargetData> handler)
	{
		System.Action<WeaponTargetData> current = closed;
		System.Action<WeaponTargetData> previous;
		do
		{
			previous = current;
			System.Action<WeaponTargetData> updated = (System.Action<WeaponTargetData>) System.Delegate.Combine((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<WeaponTargetData>>(ref closed, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Same retry loop as RemoveRefreshed, applied to closed.
	/// </summary>
	public void RemoveClosed (System.Action<WeaponTargetData> handler)
	{
		System.Action<WeaponTargetData> current = closed;
		System.Action<WeaponTargetData> previous;
		do
		{
			previous = current;
			System.Action<WeaponTargetData> updated = (System.Action<WeaponTargetData>) System.Delegate.Remove((System.Delegate) previous, (System.Delegate) handler);
			current = System.Threading.Interlocked.CompareExchange<System.Action<WeaponTargetData>>(ref closed, updated, previous);
		} while ((object) current != (object) previous);
	}

	/// <summary>
	/// Invokes the no-op first and then the subscribers synchronously, in subscription order. An
	/// exception from one handler stops the later handlers and reaches the caller.
	/// </summary>
	public void RaiseRefreshed (LoadRequest request)
	{
		refreshed.Invoke(request);
	}

	public void RaiseItemSelected (int id, string name)
	{
		// Builds a new ChannelInfo on every call from the injected services, so all subscribers of
		// one raise share one instance.
		itemSelected.Invoke(new ChannelInfo(id, name, LocalData, ItemCatalog, StateRepository));
	}

	public void RaiseCompleted (LoadRequest request)
	{
		completed.Invoke(request);
	}

	/// <summary>
	/// Passes current and total through unchanged; no range check is made here.
	/// </summary>
	internal void RaiseProgressChanged (int current, int total)
	{
		progressChanged.Invoke(current, total);
	}

	internal void RaiseOpened (WeaponTargetData data)
	{
		opened.Invoke(data);
	}

	internal void RaiseClosed (WeaponTargetData data)
	{
		closed.Invoke(data);
	}

	/// <summary>
	/// Passes the count through unchanged, like the other Raise methods.
	/// </summary>
	internal void RaiseCountChanged (int count)
	{
		countChanged.Invoke(count);
	}
}
