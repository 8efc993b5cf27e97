using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Builds one machine from its cube list: each cube of a known type gets its object from the cube
/// factory, in its cell and orientation, and a cube entity with its health, mass and the bounds of
/// its colliders, registered in the grid and added to the list given. Cubes in neighbouring cells
/// are joined, both in the graph of cube groups (a tree held to the first cube, the core) and in
/// the graph from which the machine's hitboxes are built. The pair given gets the machine's centre
/// (toOffset) and size (fromOffset). A cube type missing from the catalogue is logged and skipped.
/// </summary>
internal sealed class MachineBuilder
{
    static readonly Byte3[] Neighbours = { new Byte3(1, 0, 0), new Byte3(0, 1, 0), new Byte3(0, 0, 1) };

    readonly CubeFactory _cubeFactory;
    readonly CubeCatalog _catalog;
    readonly BoxColliderPool _hitboxPool;

    public MachineBuilder(CubeFactory cubeFactory, IServiceRequestFactory requests, CubeCatalog catalog, Dictionary<CubeTypeID, GameObject> prefabs, BoxColliderPool hitboxPool, SphereColliderPool spherePool, PartRegistryService parts)
    {
        _cubeFactory = cubeFactory;
        _catalog = catalog;
        _hitboxPool = hitboxPool;
    }

    public ConnectionLinker BuildMachine(ItemIndex cubes, IVoxelGrid grid, TransformPair pair, FasterList<CubeEntity> machineCubes, TargetType targetType)
    {
        Dictionary<Byte3, CubeEntity> byCell = new Dictionary<Byte3, CubeEntity>();
        Bounds machineBounds = new Bounds();
        FasterReadOnlyList<CubeOrientationData> entries = cubes.GetReadOnlyItems();
        for (int i = 0; i < entries.Count; i++)
        {
            CubeOrientationData entry = entries[i];
            CubeTypeID cubeType = (CubeTypeID)entry.Key;
            if (!_catalog.ContainsCubeType(cubeType))
            {
                Utility.Console.LogError(entry.Key.ToString());
                continue;
            }
            Vector3 position = TargetGridMath.ToWorldPosition(entry.Position, targetType);
            GameObject cubeObject = _cubeFactory.CreateCube(cubeType, position, CubeOrientationData.GetOrientation(entry.Orientation), targetType);
            CubeGroup group = new CubeGroup();
            CubeInstance view = cubeObject.GetComponent<CubeInstance>();
            CubeEntity cube = new CubeEntity(view, group, _catalog.GetCubeTypeData(cubeType).cubeData, entry.Position, entry.Orientation);
            group.AddCube(cube);
            cube.PaletteIndex = entry.Level;
            cube.MaxHealth = cube.currentHealth = cube.GetCubeData().health;
            cube.mass = view != null ? view.DisplayedMass : 0f;
            cube.boundsData = GetBoundsData(cubeObject, position);
            CubeGridLocation gridLocation = cubeObject.GetComponent<CubeGridLocation>();
            if (gridLocation != null)
                gridLocation.gridLocation = entry.Position;
            grid.RegisterVoxelObject(entry.Position, cube, cubeObject);
            machineCubes.Add(cube);
            byCell[entry.Position] = cube;
            if (machineCubes.Count == 1)
                machineBounds = new Bounds(position, Vector3.zero);
            else
                machineBounds.Encapsulate(position);
        }

        NavigationGraphBuilder hitboxGraph = new NavigationGraphBuilder(_hitboxPool);
        for (int i = 0; i < machineCubes.Count; i++)
        {
            CubeEntity cube = machineCubes[i];
            for (int j = 0; j < Neighbours.Length; j++)
            {
                Byte3 cell = new Byte3((byte)(cube.gridPosition.x + Neighbours[j].x), (byte)(cube.gridPosition.y + Neighbours[j].y), (byte)(cube.gridPosition.z + Neighbours[j].z));
                CubeEntity other;
                if (byCell.TryGetValue(cell, out other))
                {
                    ConnectionLinker.ConnectBidirectional(cube.GetGroup(), other.GetGroup());
                    hitboxGraph.AddEdge(cube.gridPosition.GetHashCode(), cube.boundsData, other.gridPosition.GetHashCode(), other.boundsData);
                }
            }
        }

        ConnectionLinker linker = new ConnectionLinker();
        if (machineCubes.Count > 0)
        {
            linker.cubeGroup = machineCubes[0].GetGroup();
            LinkToCore(linker.cubeGroup);
        }
        linker.boundsBuilder = hitboxGraph.Build();
        linker.hitEffectPool = new HitEffectPool();
        pair.toOffset = machineBounds.center;
        pair.fromOffset = machineBounds.size + TargetGridMath.ScaleToWorld(Vector3.one, targetType);
        return linker;
    }

    /// <summary>
    /// Each collider's box, relative to the machine: a trigger's box is left out of the hitboxes.
    /// </summary>
    static ShipBoundsData[] GetBoundsData(GameObject cubeObject, Vector3 position)
    {
        Collider[] colliders = cubeObject.GetComponentsInChildren<Collider>();
        ShipBoundsData[] result = new ShipBoundsData[colliders.Length];
        for (int i = 0; i < colliders.Length; i++)
        {
            Collider collider = colliders[i];
            BoundsBase bounds;
            if (collider is WheelCollider)
                bounds = new WheelColliderBounds(collider);
            else if (collider is SphereCollider)
                bounds = new SphereColliderBounds(collider);
            else if (collider is CapsuleCollider)
                bounds = new CapsuleBounds(collider);
            else if (collider is BoxCollider)
                bounds = new ColliderBounds(collider);
            else
                bounds = new ColliderBoundsData(collider);
            ShipBoundsData data = new ShipBoundsData();
            data.gameMode = bounds;
            data.botBoundaries = new Bounds(position + bounds.GetCenter(), bounds.GetSize());
            data.ignoreOtherRequests = collider.isTrigger;
            result[i] = data;
        }
        return result;
    }

    /// <summary>
    /// Breadth first from the core: each cube's parent is the neighbour it was reached from.
    /// </summary>
    static void LinkToCore(CubeGroup core)
    {
        Queue<CubeGroup> queue = new Queue<CubeGroup>();
        List<CubeGroup> visited = new List<CubeGroup>();
        core.setParentNode(null);
        core.isVisited = true;
        queue.Enqueue(core);
        visited.Add(core);
        while (queue.Count > 0)
        {
            CubeGroup group = queue.Dequeue();
            FasterList<CubeGroup> neighbours = group.neighbours();
            for (int i = 0; i < neighbours.Count; i++)
            {
                if (!neighbours[i].isVisited)
                {
                    neighbours[i].isVisited = true;
                    neighbours[i].setParentNode(group);
                    queue.Enqueue(neighbours[i]);
                    visited.Add(neighbours[i]);
                }
            }
        }
        for (int i = 0; i < visited.Count; i++)
        {
            visited[i].isVisited = false;
        }
    }
}
