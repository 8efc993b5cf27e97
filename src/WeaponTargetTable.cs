/*
 * Stores counts per target type and hardpoint ID in two nested dictionaries. Register creates the
 * inner dictionary on first use and overwrites any earlier counts for the same pair. Resolve
 * throws KeyNotFoundException when either key was never registered.
 */
using System.Collections.Generic;
using Svelto.ECS;
using Simulation.Hardware.Weapons;

sealed class WeaponTargetTable
{
    Dictionary<TargetType, Dictionary<int, CubeTypeCounter.CubeTypeCounts>> _data = new Dictionary<TargetType, Dictionary<int, CubeTypeCounter.CubeTypeCounts>>();

    public void Register(TargetType type, int hardpointID, CubeTypeCounter.CubeTypeCounts weaponData)
    {
        if (!_data.ContainsKey(type))
        {
            _data[type] = new Dictionary<int, CubeTypeCounter.CubeTypeCounts>();
        }

        _data[type][hardpointID] = weaponData;
    }
    public CubeTypeCounter.CubeTypeCounts Resolve(TargetType type, int hardpointID)
    {
        return _data[type][hardpointID];
    }
}
