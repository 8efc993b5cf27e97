/*
 * Keeps listeners keyed by type and switches all of their subscribers on or off together.
 * StartListeners and StopListeners both gather the EventDispatcher4 subscribers of every listener
 * into one set. A dispatcher shared by several listeners is therefore raised only once, with
 * RaiseLoaded or RaiseUnloaded. Subclasses fill listenersByType and decide which events they
 * handle.
 */
using System;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.Observer;


internal abstract class EventListenerHub
{
    protected readonly Dictionary<Type, PhotonEventListenerBase> listenersByType = new Dictionary<Type, PhotonEventListenerBase>();

    protected EventListenerHub()
    {

    }

    internal void StopListeners()
    {
        var enumerator = CollectDispatchers().GetEnumerator();

        while (enumerator.MoveNext())
        {
            var dispatcher = enumerator.Current;

            dispatcher.RaiseUnloaded();
        }
    }

    internal void StartListeners()
    {
        var enumerator = CollectDispatchers().GetEnumerator();

        while (enumerator.MoveNext())
        {
            var dispatcher = enumerator.Current;

            dispatcher.RaiseLoaded();
        }
    }

    abstract internal bool CanHandleEvent(ExitGames.Client.Photon.EventData eventData);
    abstract internal void NotifyListeners<TEventListner, TEventData>(TEventData eventData);

    private HashSet<EventDispatcher4> CollectDispatchers()
    {
        HashSet<EventDispatcher4> dispatchers = new HashSet<EventDispatcher4>();

        // Iterates over an array copy of the dictionary's values rather than the live view.
        foreach (PhotonEventListenerBase listener in EnumerableExtensions.ToArray<Type, PhotonEventListenerBase>(listenersByType.Values))
        {
            dispatchers.UnionWith(listener.GetSubscribers());
        }

        return dispatchers;
    }
}
