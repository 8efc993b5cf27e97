using UnityEngine;

interface AssetCatalog
{
    /// <summary>
    /// Checks one cube type at a given position and rotation.
    /// </summary>
    bool CanPlace( Vector3 position, Quaternion rotation, CubeTypeID cubeType );
}
