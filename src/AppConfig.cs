/*
 * Per-cube-type counting contract. It keeps counts, capacities, reservations and deficits keyed by
 * CubeTypeID, takes listeners for additions, removals and changes, and handles unlocked id sets
 * and reload.
 */
using System;
using System.Collections.Generic;

internal interface AppConfig
{
    void SubscribeCubeAdded(Action<CubeTypeID, uint> listener);
    void SubscribeCubeRemoved(Action<CubeTypeID, uint> listener);
    uint GetCubeCount(CubeTypeID cubeType);
    uint GetCubeCapacity(CubeTypeID cubeType);
    uint GetReserved(CubeTypeID cubeType);
    uint GetDeficit(CubeTypeID cubeType);
    void SubscribeChanged(Action listener);
    void AddCount(CubeTypeID cubeType, uint amount);
    void Reserve(CubeTypeID cubeType, uint amount);
    void ReserveOne(CubeTypeID cubeType);
    void SetCubeCount(CubeTypeID cubeType, uint count);
    void Release(CubeTypeID cubeType);
    void ReleaseAll();
    bool HasCube(CubeTypeID cubeType);
    HashSet<uint> GetUnlockedIds();
    void SetDirtyTypes(HashSet<uint> ids);
    /// <summary>
    /// onComplete defaults to null, so callers may reload without a completion callback.
    /// </summary>
    void Reload(Action onComplete = null);
    Dictionary<uint, uint> GetChangedCounts();
}
