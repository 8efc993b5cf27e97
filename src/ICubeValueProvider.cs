using System;

internal interface ICubeValueProvider
{
    CubeRecycleAvailability GetCubeInfo(CubeTypeID cubeType);
    long GetCubeCost(CubeTypeID cubeType);
    long GetRecycleCost(CubeTypeID cubeType);
    bool CannotForge(CubeTypeID cubeType);
    Loot.CubeRarity GetCubeRarity(CubeTypeID cubeType);
    int GetServerRecycleCost(CubeTypeID cubeType);
    bool IsLoaded();
    /// <summary>
    /// Callers can check IsLoaded or wait for onLoaded before using cube lookups.
    /// </summary>
    void WhenReady(Action onLoaded);
}
