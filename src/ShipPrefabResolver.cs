/*
 * CubeFactory that builds a cube GameObject for a type, either active or inactive.
 */
using UnityEngine;

internal interface ShipPrefabResolver : CubeFactory
{
    GameObject CreateCubeObject(CubeTypeID cubeType, bool active);
}
