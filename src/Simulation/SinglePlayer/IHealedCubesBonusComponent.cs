/*
 * Same nested int to UInt32 map shape, exposed under the name cachedDestroyedCubes.
 */
using System;
using System.Collections.Generic;

namespace Simulation.SinglePlayer
{
    public interface IHealedCubesBonusComponent
    {
        Dictionary<int, Dictionary<UInt32, UInt32>> cachedDestroyedCubes { get; }
    }
}
