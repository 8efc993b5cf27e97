/*
 * Abstract base for UI data sources addressed by row and column. Subclasses supply counts, cell
 * data and a callback-based WaitForService. This class adds change events, index validation and an
 * enumerator that polls until that service wait finishes. Handlers for both events are added and
 * removed with a compare-exchange retry loop, so concurrent subscribers do not overwrite each
 * other. The BrawlInfo interface members forward to the two WaitForService overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Robocraft.GUI;
using Svelto.ServiceLayer;

internal abstract class ObservableDataSource : BrawlInfo, IUiEventSource
{
	private Action changed;

	private Action<int, int> itemChanged;

	/// <summary>
	/// Set while a request started by the enumerator is pending, and cleared by either callback. It
	/// is shared by all enumerators of this source.
	/// </summary>
	private bool isWaitingForService;

	public abstract int GetCount(int column);

	public abstract void WaitForService(Action onSuccess, Action<ServiceBehaviour> onFailure);

	public abstract T GetData<T>(int row, int column);

	void BrawlInfo.Initialize(Action onComplete, Action<ServiceBehaviour> onError) { WaitForService(onComplete, onError); }

	IEnumerator BrawlInfo.Initialize() { return WaitForService(); }

	protected ObservableDataSource()
	{
	}

	public void AddChangedHandler(Action handler)
	{
		Action current = changed;
		Action previous;
		// Retries until no other thread has replaced the delegate between the read and the
		// exchange. Delegate.Combine builds a new delegate, so the stored one is never modified in
		// place.
		do
		{
			previous = current;
			current = Interlocked.CompareExchange(ref changed, (Action)Delegate.Combine(previous, handler), previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	public void RemoveChangedHandler(Action handler)
	{
		Action current = changed;
		Action previous;
		do
		{
			previous = current;
			// Removing a handler that is not attached leaves the list unchanged, and the loop
			// still ends.
			current = Interlocked.CompareExchange(ref changed, (Action)Delegate.Remove(previous, handler), previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	public void AddItemChangedHandler(Action<int, int> handler)
	{
		Action<int, int> current = itemChanged;
		Action<int, int> previous;
		do
		{
			previous = current;
			current = Interlocked.CompareExchange(ref itemChanged, (Action<int, int>)Delegate.Combine(previous, handler), previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	public void RemoveItemChangedHandler(Action<int, int> handler)
	{
		Action<int, int> current = itemChanged;
		Action<int, int> previous;
		do
		{
			previous = current;
			current = Interlocked.CompareExchange(ref itemChanged, (Action<int, int>)Delegate.Remove(previous, handler), previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	protected void RaiseChanged()
	{
		SafeEvent.SafeRaise(changed);
	}

	protected void RaiseItemChanged(int row, int column)
	{
		// Does nothing when no handler is attached.
		if (itemChanged != null)
		{
			itemChanged(row, column);
		}
	}

	public virtual void ValidateIndex(int row, int column)
	{
		// Only column 0 is valid. A negative row or any other column throws
		// InvalidDataIndexException, and a row at or past GetCount(0) throws NoMoreDataException;
		// for example, with 3 rows, row 3 throws NoMoreDataException.
		if (row < 0 || column != 0)
		{
			throw new InvalidDataIndexException(row, column, GetType().Name);
		}
		if (row >= GetCount(0))
		{
			throw new NoMoreDataException(row, column, GetType().Name);
		}
	}

	/// <summary>
	/// Each call returns a fresh enumerator. Iterating it starts the request and yields null on
	/// each step until a callback clears the wait flag.
	/// </summary>
	public virtual IEnumerator WaitForService()
	{
		WaitForServiceEnumerator enumerator = new WaitForServiceEnumerator();
		enumerator.owner = this;
		return enumerator;
	}

	private sealed class WaitForServiceEnumerator : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal ObservableDataSource owner;

		internal object current;

		internal bool disposed;

		/// <summary>
		/// 0 before the first step, 1 while waiting, and -1 once finished or disposed.
		/// </summary>
		internal int state;

		public WaitForServiceEnumerator()
		{
		}

		public bool MoveNext()
		{
			int currentState = state;
			// State is reset to -1 first, so any step that does not resume ends the enumeration.
			// Case 0 starts the request and case 1 only rechecks the flag.
			state = -1;
			switch (currentState)
			{
			case 0:
				owner.isWaitingForService = true;
				owner.WaitForService(OnServiceReady, delegate(ServiceBehaviour behaviour)
				{
					owner.isWaitingForService = false;
					// On failure the wait ends with an error log. The enumerator then finishes
					// exactly as on success, giving the caller no failure signal.
					Utility.Console.LogError(StringLookup.Lookup(1458801712));
				});
				break;
			case 1:
				break;
			default:
				return false;
			}
			// If the callback ran synchronously inside WaitForService, the flag is already false
			// and the first MoveNext returns false.
			if (owner.isWaitingForService)
			{
				current = null;
				// After Dispose the state stays -1, so this true is the last one returned.
				if (!disposed)
				{
					state = 1;
				}
				return true;
			}
			return false;
		}

		object IEnumerator<object>.Current
		{
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return current;
			}
		}

		public void Dispose()
		{
			disposed = true;
			state = -1;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		internal void OnServiceReady()
		{
			owner.isWaitingForService = false;
			Utility.Console.Log(StringLookup.Lookup(1458801874));
		}
	}
}
