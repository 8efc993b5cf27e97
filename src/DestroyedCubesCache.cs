/*
 * Holds a nested dictionary keyed by int, then mapping uint to uint, and the explicit interface
 * property returns that same instance, so callers change the cache directly.
 */
using System.Collections.Generic;
using Simulation.SinglePlayer;

internal sealed class DestroyedCubesCache : IDestroyedCubesBonusComponent
{
    private Dictionary<int, Dictionary<uint, uint>> _cachedDestroyedCubes = new Dictionary<int, Dictionary<uint, uint>>();

    Dictionary<int, Dictionary<uint, uint>> IDestroyedCubesBonusComponent.cachedDestroyedCubes
    {
        get { return _cachedDestroyedCubes; }
    }
}
