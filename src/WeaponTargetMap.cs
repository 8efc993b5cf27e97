/*
 * Maps a target type and an integer id to a voxel grid, creating one inner dictionary per target
 * type on the first Add for it. Remove2, Get and Contains index the outer map directly, so they
 * throw KeyNotFoundException for a target type that was never added.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;

sealed class WeaponTargetMap
{
    public void Add(TargetType targetType, int id, IVoxelGrid grid)
    {
        if (!_map.ContainsKey(targetType))
        {
            _map[targetType] = new Dictionary<int, IVoxelGrid>();
        }

        // Adding an id that already exists replaces its grid.
        _map[targetType][id] = grid;
    }

    public void Remove2(TargetType targetType, int id)
    {
        _map[targetType].Remove(id);
    }

    public IVoxelGrid Get(TargetType targetType, int id)
    {
        return _map[targetType][id];
    }

    public bool Contains(TargetType targetType, int id)
    {
        return _map[targetType].ContainsKey(id);
    }

    Dictionary<TargetType, Dictionary<int, IVoxelGrid>> _map =
        new Dictionary<TargetType, Dictionary<int, IVoxelGrid>>(new TargetTypeComparer());
}
