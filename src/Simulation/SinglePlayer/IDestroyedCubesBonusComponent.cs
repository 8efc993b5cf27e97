/*
 * Nested dictionary for destroyed cubes: int keys map to UInt32-to-UInt32 tables.
 */
using System;
using System.Collections.Generic;

namespace Simulation.SinglePlayer
{
    public interface IDestroyedCubesBonusComponent
    {
        Dictionary<int, Dictionary<UInt32, UInt32>> cachedDestroyedCubes { get; }
    }
}
