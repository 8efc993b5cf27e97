/*
 * Base for Photon event handlers. Subclasses decode events in HandleEvent, and this class routes
 * exceptions thrown there to error callbacks registered per dispatcher. Both the dispatchers and
 * the callbacks are held weakly. Dead entries are removed, with a warning, when an error is
 * reported.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.WeakEvents;

internal abstract class PhotonEventListenerBase
{
	private readonly Dictionary<Svelto.DataStructures.WeakReference<EventDispatcher4>, WeakAction<Exception>> _errorListeners = new Dictionary<Svelto.DataStructures.WeakReference<EventDispatcher4>, WeakAction<Exception>>();

	private readonly FasterList<KeyValuePair<Svelto.DataStructures.WeakReference<EventDispatcher4>, WeakAction<Exception>>> _errorListenersSnapshot = new FasterList<KeyValuePair<Svelto.DataStructures.WeakReference<EventDispatcher4>, WeakAction<Exception>>>();

	public abstract int GetListenerCount();

	public abstract void Subscribe(EventDispatcher4 a);

	public abstract IEnumerable<EventDispatcher4> GetSubscribers();

	protected abstract void HandleEvent(ExitGames.Client.Photon.EventData a);

	/// <summary>
	/// Stops right after the first match, because removing from the dictionary while enumerating
	/// its keys would make the next MoveNext throw.
	/// </summary>
	protected void RemoveListener(EventDispatcher4 a)
	{
		foreach (Svelto.DataStructures.WeakReference<EventDispatcher4> key in _errorListeners.Keys)
		{
			if (key != null && key.IsValid && key.Target == a)
			{
				_errorListeners.Remove(key);
				break;
			}
		}
	}

	public void OnEvent(ExitGames.Client.Photon.EventData a)
	{
		try
		{
			HandleEvent(a);
		}
		catch (Exception a2)
		{
			NotifyListenersOfError(a2);
		}
	}

	/// <summary>
	/// Unlike OnEvent, this does not catch errors. An argument that is not EventData reaches
	/// HandleEvent as null.
	/// </summary>
	public void OnEventObject(object a)
	{
		HandleEvent(a as ExitGames.Client.Photon.EventData);
	}

	/// <summary>
	/// With no error listeners, the exception is wrapped and rethrown so it still surfaces. Entries
	/// are iterated from a snapshot, so removing dead ones from the dictionary does not break the
	/// loop.
	/// </summary>
	protected void NotifyListenersOfError(Exception a)
	{
		if (_errorListeners.Count <= 0)
		{
			throw new Exception(string.Format(StringLookup.Lookup(1458730968), this), a);
		}
		_errorListenersSnapshot.FastClear();
		_errorListenersSnapshot.AddRange(_errorListeners);
		FasterListEnumerator<KeyValuePair<Svelto.DataStructures.WeakReference<EventDispatcher4>, WeakAction<Exception>>> enumerator = _errorListenersSnapshot.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Svelto.DataStructures.WeakReference<EventDispatcher4> key = enumerator.Current.Key;
			if (key == null || !key.IsValid)
			{
				Utility.Console.LogWarning(StringLookup.Lookup(1458730001));
				_errorListeners.Remove(key);
				continue;
			}
			WeakAction<Exception> value = enumerator.Current.Value;
			if (value == null || !value.IsValid)
			{
				Utility.Console.LogWarning(StringLookup.Lookup(1458730062));
				_errorListeners.Remove(key);
			}
			else
			{
				value.Invoke(a);
			}
		}
		// Cleared again so the snapshot keeps no references between reports.
		_errorListenersSnapshot.FastClear();
	}

	/// <summary>
	/// A null callback registers nothing.
	/// </summary>
	protected void AddListener(EventDispatcher4 a, Action<Exception> b)
	{
		if (b != null)
		{
			_errorListeners.Add(new Svelto.DataStructures.WeakReference<EventDispatcher4>(a), new WeakAction<Exception>(b));
		}
	}
}
