/*
 * Keeps a table of weakly referenced dispatchers, each paired with a condition object, on top of a
 * listener base. Subscribe with a condition adds a table entry and a listener. The single-argument
 * override named Subscribe does the opposite: it removes that engine's entry and its listener.
 * GetSubscribers returns the live targets, and EnumerateEntries yields the valid conditions while
 * removing dead entries.
 */
using      Svelto.DataStructures;
using     Svelto.WeakEvents;
using System;
using System.Collections;
using System.Collections.Generic;

abstract class WeakActionRegistry<T0> : PhotonEventListenerBase where T0 : WeakActionBase
{
    /// <summary>
    /// Keys are weak references to dispatchers. Values are the conditions that EnumerateEntries
    /// yields.
    /// </summary>
    readonly Dictionary<Svelto.DataStructures.WeakReference<EventDispatcher4>, T0> _actions         = new Dictionary<Svelto.DataStructures.WeakReference<EventDispatcher4>, T0>();
    protected readonly FasterList<KeyValuePair<Svelto.DataStructures.WeakReference<EventDispatcher4>, T0>> entryList = new FasterList<KeyValuePair<Svelto.DataStructures.WeakReference<EventDispatcher4>, T0>>();

    public void Subscribe(EventDispatcher4 _engine, T0 condition, Action<Exception> onException)
    {
        _actions.Add(new Svelto.DataStructures.WeakReference<EventDispatcher4>(_engine), condition);
        AddListener(_engine, onException);
    }

    override public void Subscribe(EventDispatcher4 engine)
    {
        var _enumerator = _actions.Keys.GetEnumerator();

        while (_enumerator.MoveNext())
        {
            var weak = _enumerator.Current;
            // Entries match by reference to a live target. The loop breaks right after Remove
            // because the key enumerator cannot continue once the dictionary has changed.
            // RemoveListener runs even if nothing matched.
            if (weak != null && weak.IsValid && weak.Target == engine)
            {
                _actions.Remove(weak);
                break;
            }
        }
        RemoveListener(engine);
    }

    public override IEnumerable<EventDispatcher4> GetSubscribers()
    {
        // Null or dead references are skipped, so the list can be shorter than the table.
        List<EventDispatcher4> _engineList = new List<EventDispatcher4>(_actions.Count);

        var enumerator = _actions.Keys.GetEnumerator();

        while (enumerator.MoveNext())
        {
            var weak = enumerator.Current;
            if (weak != null && weak.IsValid)
                _engineList.Add(weak.Target);
        }
        return _engineList;
    }

    protected IEnumerable<T0> EnumerateEntries()
    {
        // Enumeration walks a copy of the table so that dead entries can be removed from the
        // dictionary during the walk. Enumerations must not overlap, because each new one clears
        // and refills this shared list.
        entryList.Clear();
        entryList.AddRange(_actions);

        var iterator1 = entryList.GetEnumerator();

        while (iterator1.MoveNext())
        {
            var weak = iterator1.Current.Key;
            if (weak == null || weak.IsValid == false)
            {
                Utility.Console.LogWarning("Cleaning unused weak observers");
                _actions.Remove(weak);

                continue;
            }
            var condition = iterator1.Current.Value;
            // An entry is also dropped when its condition is null or invalid. Only entries with a
            // live key and a valid condition are yielded.
            if (condition == null || condition.IsValid == false)
            {
                Utility.Console.LogWarning("Cleaning unused weak predicates");
                _actions.Remove(weak);

                continue;
            }
            var temp = condition;
            yield return temp;
        }
        // This runs only if the caller enumerates to the end. Stopping early leaves the copy in
        // the list until the next call clears it.
        entryList.Clear();
    }
}
