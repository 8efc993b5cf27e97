using System;

internal interface ICubeValueProvider
{
    CubeInfo2 GetCubeInfo(CubeTypeID cubeType);
    long GetCubeCost(CubeTypeID cubeType);
    long GetCubeSellValue(CubeTypeID cubeType);
    bool IsCubeUnlocked(CubeTypeID cubeType);
    Loot.CubeRarity GetCubeRarity(CubeTypeID cubeType);
    int GetCubeLevel(CubeTypeID cubeType);
    bool HasCubes();
    /// <summary>
    /// Callers can check HasCubes or wait for onLoaded before using cube lookups.
    /// </summary>
    void LoadCubes(Action onLoaded);
}
