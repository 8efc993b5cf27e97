/*
 * Catalogue of cube type data, filled from a uint-keyed dictionary. It answers per-type queries
 * such as health, CPU rating, build visibility, tutorial greying and clone source.
 */
using System.Collections.Generic;
using UnityEngine;

internal interface CubeCatalog
{
    /// <summary>
    /// Lookups mix CubeTypeID and uint ids.
    /// </summary>
    List<CubeTypeID> GetCubeTypeIds();
    void Initialize(Dictionary<uint, CubeTypeData> cubeData);
    CubeTypeData GetCubeTypeData(CubeTypeID cubeType);
    CubeTypeID FindCubeTypeByName(GameObject cubeObject);
    bool ContainsCubeType(CubeTypeID cubeType);
    /// <summary>
    /// This is the one lookup made by integer position rather than by cube id.
    /// </summary>
    ItemDescriptor GetItemDescriptor(int index);
    bool GetGreyOutInTutorial(CubeTypeID cubeType);
    BuildVisibility GetBuildVisibility(CubeTypeID cubeType);
    int GetCubeHealth(uint cubeId);
    float GetHealthBoost(uint cubeId);
    uint GetCloneOfCube(CubeTypeID cubeType);
    ItemDescriptor GetAttackItem(CubeTypeID cubeType);
    bool GetCubeIndestructibleFlag(uint cubeId);
    uint GetCpuRating(CubeTypeID cubeType);
}
