using System.Collections.Generic;
using UnityEngine;

internal interface CubeCatalog
{
    /// <summary>
    /// Lookups mix CubeTypeID and uint ids; GetCubeId and GetCubeIdFromType both map type to id,
    /// and IsCubeIdValid checks ids.
    /// </summary>
    List<CubeTypeID> GetCubeTypeIds();
    void LoadCubeData(Dictionary<uint, CubeTypeData> cubeData);
    CubeTypeData GetCubeTypeData(CubeTypeID cubeType);
    CubeTypeID GetCubeTypeFromObject(GameObject cubeObject);
    bool IsCubeAvailable(CubeTypeID cubeType);
    ItemDescriptor GetItemDescriptor(int index);
    bool IsCubeEnabled(CubeTypeID cubeType);
    BuildVisibility GetBuildVisibility(CubeTypeID cubeType);
    int GetCubeRank(uint cubeId);
    float GetCubeWeight(uint cubeId);
    uint GetCubeId(CubeTypeID cubeType);
    ItemDescriptor GetItemDescriptorForCube(CubeTypeID cubeType);
    bool IsCubeIdValid(uint cubeId);
    uint GetCubeIdFromType(CubeTypeID cubeType);
}
