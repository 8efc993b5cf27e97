using System;
using System.Collections.Generic;

internal interface AppConfig
{
    /// <summary>
    /// Amounts and counts are uint, so they can never be negative; added and removed listeners
    /// receive the cube type and amount.
    /// </summary>
    void SubscribeCubeAdded(Action<CubeTypeID, uint> listener);
    void SubscribeCubeRemoved(Action<CubeTypeID, uint> listener);
    uint GetCubeCount(CubeTypeID cubeType);
    uint GetCubeCapacity(CubeTypeID cubeType);
    uint GetCubeReserved(CubeTypeID cubeType);
    uint GetCubeLimit(CubeTypeID cubeType);
    void SubscribeChanged(Action listener);
    void AddCube(CubeTypeID cubeType, uint amount);
    void RemoveCube(CubeTypeID cubeType, uint amount);
    void ClearCube(CubeTypeID cubeType);
    void SetCubeCount(CubeTypeID cubeType, uint count);
    void ResetCube(CubeTypeID cubeType);
    void ClearAll();
    bool HasCube(CubeTypeID cubeType);
    HashSet<uint> GetUnlockedIds();
    void SetUnlockedIds(HashSet<uint> ids);
    void SubscribeUnlocked(Action listener);
    /// <summary>
    /// Map is keyed by uint id, not CubeTypeID.
    /// </summary>
    Dictionary<uint, uint> GetCubeCountMap();
}
