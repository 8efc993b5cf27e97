using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Writes changes to the cubes of a machine: the heal amounts that arrive for a player's machine
/// or a team base, and, before a machine respawns, the release of the cubes that it still tracks,
/// one batch a call, while no heal is written to it.
/// </summary>
internal sealed class EntityGroupWriter
{
    const int RemovalsPerCall = 64;

    [Inject]
    internal WeaponTargetMap TargetMap { private get; set; }
    [Inject]
    internal TargetRegistryService TargetRegistry { private get; set; }
    [Inject]
    internal TargetEventHub TargetEvents { private get; set; }

    readonly HashSet<KeyValuePair<TargetType, int>> _beingRemoved = new HashSet<KeyValuePair<TargetType, int>>();
    readonly List<CubeEntity> _batch = new List<CubeEntity>(RemovalsPerCall);
    readonly FasterList<CubeEntity> _healed = new FasterList<CubeEntity>();
    readonly FasterList<CubeEntity> _noCubes = new FasterList<CubeEntity>();

    public void MarkForRemoval(TargetType targetType, int machineId)
    {
        _beingRemoved.Add(new KeyValuePair<TargetType, int>(targetType, machineId));
    }

    /// <summary>
    /// Takes up to one batch of cubes out of the set, clearing what they had pending; the machine
    /// takes heals again once the set is empty.
    /// </summary>
    public void RemoveEntities(HashSet<CubeEntity> cubes, TargetType targetType, int machineId)
    {
        _batch.Clear();
        foreach (CubeEntity cube in cubes)
        {
            if (_batch.Count == RemovalsPerCall)
            {
                break;
            }
            _batch.Add(cube);
        }
        for (int i = 0; i < _batch.Count; i++)
        {
            CubeEntity cube = _batch[i];
            cube.pendingDamage = 0;
            cube.queuedHeal = 0;
            cubes.Remove(cube);
        }
        if (cubes.Count == 0)
        {
            _beingRemoved.Remove(new KeyValuePair<TargetType, int>(targetType, machineId));
        }
    }

    /// <summary>
    /// Heals the cubes that a nano beam's heal names on their machine, as the battle server tells
    /// it back (the healer and the shot's time aside); a heal pushes no machine, so false.
    /// </summary>
    public bool DoCheckTotalAmountDestroyed(List<CubeSegment> segments, int healerId, float time, TargetType targetType)
    {
        int ownerId = TargetRegistry.GetOwnerId(targetType, segments[0].machineId);
        WriteGroup(segments, TargetRegistry.GetTargetIndex(ownerId, segments[0].machineId), targetType, ownerId);
        return false;
    }

    /// <summary>
    /// Heals the cubes that the segments name on the owner's machine at that index: a living cube
    /// up to its maximum health, a destroyed one through its respawn progress, which brings it
    /// back at full health once it reaches the maximum. A team base's heal is its charge, which the
    /// target event hub tells of with the cubes healed.
    /// </summary>
    public void WriteGroup(List<CubeSegment> segments, int index, TargetType targetType, int ownerId)
    {
        int machineId = TargetRegistry.GetWeaponIds(targetType, ownerId)[index];
        if (_beingRemoved.Contains(new KeyValuePair<TargetType, int>(targetType, machineId)))
        {
            return;
        }
        IVoxelGrid grid = TargetMap.Get(targetType, machineId);
        _healed.FastClear();
        for (int i = 0; i < segments.Count; i++)
        {
            CubeSegment segment = segments[i];
            CubeEntity cube = grid.GetCellView(segment.gridPosition).GetTarget();
            int maxHealth = cube.GetMaxHealth();
            int amount = segment.value;
            if (cube.currentHealth == 0)
            {
                cube.respawnProgress = Mathf.Min(maxHealth, cube.respawnProgress + amount);
                if (cube.respawnProgress == maxHealth)
                {
                    cube.currentHealth = maxHealth;
                    cube.respawnProgress = 0;
                }
            }
            else
            {
                cube.currentHealth = Mathf.Min(maxHealth, cube.currentHealth + amount);
            }
            cube.queuedHeal = Mathf.Max(0, cube.queuedHeal - amount);
            cube.lastHealAmount = amount;
            _healed.Add(cube);
        }
        if (targetType == TargetType.TeamBase)
        {
            TargetEvents.Dispatch(ownerId, machineId, _healed, _noCubes, targetType, targetType);
        }
    }
}
