/*
 * Checks and carries out cube placement on a grid: placement tests by raycast hit, grid position,
 * blocking caster and bounds; spawning, placing from a caster and instantiating cubes as
 * GameObjects; removing single cubes or groups of them; and subscribe and unsubscribe pairs for
 * spawned, despawned and all-removed events.
 */
using System;
using Simulation.Hardware.Weapons;
using UnityEngine;

interface CubeEventsSource
{
    bool CanPlaceOnHit( RaycastHit hit, CubeTypeID cubeType );
    bool CanPlaceCube( Int3 gridPosition, Vector3 position, CubeTypeID cubeType );
    bool IsBlockedPlacement( Int3 gridPosition, ICubeCaster caster );
    bool FitsCubeBounds( Vector3 position, CubeTypeID cubeType );
    GameObject SpawnCubeWithDisplacement( Int3 gridPosition, Int3 placement, Vector3 position, CubeTypeID cubeType, int index, ICubeCaster caster, Quaternion rotation );
    GameObject PlaceCubeFromCaster( Int3 gridPosition, Int3 placement, Vector3 position, ICubeCaster caster, Quaternion rotation );
    GameObject InstantiateCube( Int3 gridPosition, CubeTypeID cubeType, Quaternion rotation, TargetType targetType, byte level, ColorSchemeData colorScheme );
    void RemoveCube( CubeEntity cube );
    void DespawnAllCubes();
    void DespawnCubesCopy();
    void RemoveUnknownCubes( MachineModel machineModel );
    void DespawnActivableCubes( int level );
    void SubscribeSpawned( Action<CubeEntity> listener );
    void UnsubscribeSpawned( Action<CubeEntity> listener );
    void SubscribeDespawned( Action<CubeEntity> listener );
    void UnsubscribeDespawned( Action<CubeEntity> listener );
    /// <summary>
    /// All-removed listeners take no arguments, unlike the spawned and despawned ones, which
    /// receive the cube entity.
    /// </summary>
    void SubscribeAllRemoved( Action listener );
    void UnsubscribeAllRemoved( Action listener );
}
