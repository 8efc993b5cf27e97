using System;
using Simulation.Hardware.Weapons;
using UnityEngine;

/// <summary>
/// Lookup, spawning and removal of cubes, with events for added, removed and rebuilt.
/// </summary>
interface CubeEventsSource
{
    bool RaycastCube( RaycastHit hit, CubeTypeID cubeType );
    bool HasCubeAt( Int3 gridPosition, Vector3 position, CubeTypeID cubeType );
    bool HasCubeWithCaster( Int3 gridPosition, ICubeCaster caster );
    bool HasCubeAtPoint( Vector3 position, CubeTypeID cubeType );
    /// <summary>
    /// Spawn methods differ by input: type and index, placement only, or weapon level and colours.
    /// </summary>
    GameObject SpawnCubeWithCaster( Int3 gridPosition, Int3 placement, Vector3 position, CubeTypeID cubeType, int index, ICubeCaster caster, Quaternion rotation );
    GameObject SpawnCubeAtPlacement( Int3 gridPosition, Int3 placement, Vector3 position, ICubeCaster caster, Quaternion rotation );
    /// <summary>
    /// Level is a byte, so it holds 0 to 255.
    /// </summary>
    GameObject SpawnWeaponCube( Int3 gridPosition, CubeTypeID cubeType, Quaternion rotation, TargetType targetType, byte level, ColorSchemeData colorScheme );
    void RemoveCube( CubeEntity cube );
    void ClearCubes();
    void RebuildCubes();
    void SetMachineModel( MachineModel machineModel );
    void SetLevel( int level );
    /// <summary>
    /// Added and removed listeners receive the CubeEntity; rebuilt listeners get no argument.
    /// </summary>
    void SubscribeCubeAdded( Action<CubeEntity> listener );
    void UnsubscribeCubeAdded( Action<CubeEntity> listener );
    void SubscribeCubeRemoved( Action<CubeEntity> listener );
    void UnsubscribeCubeRemoved( Action<CubeEntity> listener );
    void SubscribeRebuilt( Action listener );
    void UnsubscribeRebuilt( Action listener );
}
