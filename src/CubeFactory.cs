/*
 * Creates a cube GameObject from a type, position, rotation and target type.
 */
using Simulation.Hardware.Weapons;
using UnityEngine;

interface CubeFactory
{
    GameObject CreateCube( CubeTypeID cubeType, Vector3 position, Quaternion rotation, TargetType targetType );
}
