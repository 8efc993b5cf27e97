/*
 * Answers whether a cube type may be placed at a given position and rotation.
 */
using UnityEngine;

interface AssetCatalog
{
    bool IsValidPlacement( Vector3 position, Quaternion rotation, CubeTypeID cubeType );
}
