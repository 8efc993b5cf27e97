/*
 * Looks up a cube's GameObject on a player's voxel grid by grid location and returns null when the
 * cube can't be used. FindPlayerCube checks registration and target-id presence before the grid
 * lookup, while GetCubeObject goes straight to the grid. Simulation cube prefabs are cached per
 * cube type.
 */
using System.Collections.Generic;
using Svelto.IoC;
using Simulation.Hardware.Weapons;
using UnityEngine;

sealed class CubeObjectProvider
{
    [Inject]
    public CubeCatalog CubePrefabs { private get; set; }

    [Inject]
    public WeaponTargetMap BoardProvider { private get; set; }

    [Inject]
    public TargetIdIndex CubeLimits { private get; set; }

    [Inject]
    public TargetRegistryService TargetChecker { private get; set; }

    public GameObject FindPlayerCube(Byte3 gridLocation, int playerId)
    {
        // Three gates apply in order: the player is registered, its target id is known, and the
        // cell's target is not destroyed. Failing any of them returns null.
        if (!TargetChecker.IsRegistered(TargetType.Player, playerId))
        {
            return null;
        }

        int targetId = TargetChecker.GetTargetId(TargetType.Player, playerId);
        if (!CubeLimits.HasTarget(TargetType.Player, targetId))
        {
            return null;
        }

        IVoxelGrid grid = BoardProvider.Get(TargetType.Player, playerId);
        GridCellView cell = grid.GetCellView(gridLocation);
        if (cell.GetTarget().IsDestroyed())
        {
            return null;
        }

        return cell.GetGameObject();
    }

    /// <summary>
    /// Does the same grid lookup as FindPlayerCube without the two registration checks, so only a
    /// destroyed cell yields null.
    /// </summary>
    public GameObject GetCubeObject(Byte3 gridLocation, int playerId)
    {
        IVoxelGrid grid = BoardProvider.Get(TargetType.Player, playerId);
        GridCellView cell = grid.GetCellView(gridLocation);
        if (cell.GetTarget().IsDestroyed())
        {
            return null;
        }

        return cell.GetGameObject();
    }

    GameObject getSimulationCube(CubeTypeID cubeType)
    {
        if (_simulationCubes.ContainsKey(cubeType))
        {
            return _simulationCubes[cubeType];
        }

        GameObject prefab = CubePrefabs.GetCubeTypeData(cubeType).prefab;
        CubeInstance cubeInstance = prefab.GetComponent<CubeInstance>();
        GameObject simulationCube = cubeInstance.simulationCube;
        // The first lookup's result is stored even if it is null, so later calls for that cube
        // type skip the prefab.
        _simulationCubes.Add(cubeType, simulationCube);
        return simulationCube;
    }

    readonly Dictionary<CubeTypeID, GameObject> _simulationCubes = new Dictionary<CubeTypeID, GameObject>();
}
