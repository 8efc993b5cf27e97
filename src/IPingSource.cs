/*
 * Holds one multicast ping callback that listeners join and leave and that Ping invokes with a
 * game object, ping type and int. Add and remove both swap the delegate in a compare-exchange
 * retry loop, so a change made by another thread at the same moment is not overwritten.
 */
using System;
using Simulation;
using UnityEngine;

internal sealed class IPingSource
{
    public void AddPingListener(Action<GameObject, PingType, int> a)
    {
        var action = _onPing;
        Action<GameObject, PingType, int> previous;
        do
        {
            previous = action;
            var value = (Action<GameObject, PingType, int>)Delegate.Combine(previous, a);
            // If _onPing changed since it was read, the exchange returns the newer value, the
            // check fails and the loop recombines from that value.
            action = System.Threading.Interlocked.CompareExchange(ref _onPing, value, previous);
        }
        while ((object)action != previous);
    }

    public void RemovePingListener(Action<GameObject, PingType, int> a)
    {
        var action = _onPing;
        Action<GameObject, PingType, int> previous;
        do
        {
            previous = action;
            var value = (Action<GameObject, PingType, int>)Delegate.Remove(previous, a);
            action = System.Threading.Interlocked.CompareExchange(ref _onPing, value, previous);
        }
        while ((object)action != previous);
    }

    public void Ping(GameObject a, PingType b, int c)
    {
        _onPing(a, b, c);
    }

    /// <summary>
    /// The empty lambda lets Ping be called safely before any listener has been added.
    /// </summary>
    private Action<GameObject, PingType, int> _onPing = (a, b, c) => { };
}
