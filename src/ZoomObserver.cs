/*
 * Observer of float values, bound to the given EnergyChannel at construction.
 */
using Svelto.Observer.IntraNamespace;

using UnityEngine;

internal sealed class ZoomObserver : Observer<float>
{
    public ZoomObserver(EnergyChannel channel) : base(channel)
    {
    }
}
