/*
 * Base placement rule that accepts every position, rotation and cube type. Subclasses can override
 * it to restrict placement.
 */
using UnityEngine;

internal class CubePlacementRule : AssetCatalog
{
    public virtual bool IsValidPlacement(Vector3 position, Quaternion rotation, CubeTypeID cubeType)
    {
        return true;
    }
}
