/*
 * Tracks EquipmentNode2 nodes by ID and listens to each node's slot-change dispatcher. When the
 * slots change, it checks the first tracked target. If that target is direct, has a rigidbody, is
 * not tracked, hit or locked, and the cube is local, it spreads the weapon's damage over up to
 * three targets. The resulting cube segments go out through a DamageCubeCommand. _remainingDamage
 * and _affectedSegments are reused across calls, so the list returned by DistributeDamage is
 * overwritten on the next call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Command;

class DamageDistributionEngine : IInitialize, INodesEngine
{
    #region Constructor
    public DamageDistributionEngine
    (
    )
    {
    }
    #endregion

    #region Injection
    [Inject]
    public WeaponTargetMap ViewLookup { get; private set; }

    [Inject]
    public RigidbodyRegistry DamageEvents { get; private set; }

    [Inject]
    public PowerFlowSolver TargetLookup { get; private set; }

    [Inject]
    public ICommandFactory CommandFactory { get; private set; }

    [Inject]
    public ElapsedTimer PlayerStateSource { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        // The command is built once here. SendDamage reuses it for every hit.
        _damageCommand = CommandFactory.Build<DamageCubeCommand>();
    }

    #endregion
    #region Messages
    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(EquipmentNode2) };
    }

    public void Add(INode node)
    {
        if (node is EquipmentNode2)
        {
            var shipNode = node as EquipmentNode2;
            // Dictionary.Add throws if a node with the same ID is already registered.
            _dictionaryToMachineNode.Add(shipNode.ID, shipNode);
            // Remove detaches this handler, so slot changes from removed nodes no longer reach
            // OnSlotsChanged.
            shipNode.Transform.GetSlotChangedDispatcher().subscribers += OnSlotsChanged;
        }
    }

    public void Remove(INode node)
    {
        if (node is EquipmentNode2)
        {
            var shipNode = node as EquipmentNode2;
            _dictionaryToMachineNode.Remove(shipNode.ID);
            shipNode.Transform.GetSlotChangedDispatcher().subscribers -= OnSlotsChanged;
        }
    }
    #endregion
    #region private

    void OnSlotsChanged(IItemSlots slots, int senderID)
    {
        // The indexer throws KeyNotFoundException if the sender was never added, so Add must run
        // before the node raises slot changes.
        var node = _dictionaryToMachineNode[senderID];
        TriggerCollision(node, slots.GetTrackingData(), slots.GetSlotCount());
    }

    void TriggerCollision(EquipmentNode2 node, TargetTrackingData[] targets, int numTargets)
    {
        CubeInfoSource     cubeInfo    = node.Visual;
        // The first entry decides target type, id and the gating flags. An empty array throws
        // IndexOutOfRangeException.
        TargetTrackingData firstTarget = targets[0];
        TargetType         type        = firstTarget.TargetKind;
        int                targetId    = firstTarget.TargetId;
        if (TargetTypeResolver.IsDirectTarget(type))
        {
            var rigidbody = DamageEvents.Get(type, targetId);
            if (rigidbody != null)
            {
                IVoxelGrid grid = ViewLookup.Get(type, targetId);
                // Damage is applied only for an untracked, unhit, unlocked target from a local
                // cube.
                if (!firstTarget.IsTracked && !firstTarget.HasHit && !firstTarget.IsLocked && cubeInfo.IsLocal())
                {
                    ApplyDamage(targets, numTargets, grid, node);
                }
            }
        }
    }

    void ApplyDamage(TargetTrackingData[] targets, int numTargets, IVoxelGrid grid, EquipmentNode2 node)
    {
        List<CubeSegment>  affected    = DistributeDamage(targets, numTargets, grid, node.Owner);
        TargetTrackingData firstTarget = targets[0];
        // The first target's hit point and normal describe the impact. The node's transform
        // position is passed as the origin.
        SendDamage(affected, firstTarget.HitPoint, firstTarget.HitNormal, firstTarget.TargetKind, node.Details.Transform.position, node);
    }

    List<CubeSegment> DistributeDamage(TargetTrackingData[] targets, int numTargets, IVoxelGrid grid, ShotStats stats)
    {
        _remainingDamage.Clear();
        TargetTrackingData firstTarget = targets[0];
        int        targetId   = firstTarget.TargetId;
        TargetType targetType = firstTarget.TargetKind;
        // Example: base 100 × multiplier 1.5 × boost 1 × modifier 1 gives 150. A fractional
        // product such as 150.2 rounds up to 151.
        int totalDamage   = Mathf.CeilToInt(stats.BaseDamage() * stats.DamageMultiplier() * stats.DamageBoost() * stats.DamageModifier());
        // Integer division: a total of 100 gives 33 per wave, and the third wave gets 100 − 66 =
        // 34.
        int damagePerWave = totalDamage / 3;
        int wave          = 1;
        int appliedDamage = 0;
        int carriedDamage = 0;
        int damage        = 0;
        int index         = 0;
        // At most three targets receive damage. Skipped entries advance index but not wave.
        while (index < numTargets && wave <= 3)
        {
            TargetTrackingData target = targets[index];
            CubeEntity cube = null;
            if (TargetTypeResolver.IsDirectTarget(targetType))
            {
                cube = CubeFaceUtility.ResolveCellData(target.Result.rzo, grid);
            }
            if (index == numTargets - 1)
            {
                // The last entry in the list receives every point not yet dealt, whatever the
                // wave.
                damage = totalDamage - appliedDamage;
            }
            else
            {
                int remaining;
                // A cube whose recorded remaining value is already at or below zero is skipped
                // without using up a wave.
                if (_remainingDamage.TryGetValue(cube, out remaining) && remaining <= 0)
                {
                    index++;
                    continue;
                }
                // Waves 1 and 2 get the per-wave share. Wave 3 gets the rest of the total, plus
                // whatever was carried over.
                damage  = wave < 3 ? damagePerWave : totalDamage - damagePerWave * 2;
                damage += carriedDamage;
            }
            int dealt = TargetLookup.Propagate(cube, damage, stats.DamageSpread(), ref _remainingDamage);
            // Example: damage 33 with 20 dealt carries 13 into the next wave.
            carriedDamage  = damage - dealt;
            appliedDamage += dealt;
            wave++;
            index++;
        }
        _affectedSegments.Clear();
        // The segment list is rebuilt from the per-cube results gathered in _remainingDamage.
        TargetLookup.BuildResultList(targetId, _remainingDamage, ref _affectedSegments);
        return _affectedSegments;
    }

    void SendDamage(List<CubeSegment> segments, Vector3 hitPoint, Vector3 hitNormal, TargetType targetType,
        Vector3 origin, EquipmentNode2 node)
    {
        // Nothing is sent when no segment was affected.
        if (segments.Count > 0)
        {
            CubeSegment first        = segments[0];
            Rigidbody   rigidbody    = DamageEvents.Get(targetType, first.machineId);
            Vector3     cubePosition = TargetGridMath.GetWorldPosition(first.gridPosition, rigidbody, targetType);
            // The hit point is made relative to the first segment's cube world position.
            Vector3     localHit     = hitPoint - cubePosition;
            _weaponCubeData.Configure(node.Visual.GetMachineId(), localHit, hitNormal, node.Stats.itemDescriptor,
                segments, PlayerStateSource.GetElapsedSeconds(), targetType, 0);
            _damageCommand.Inject(_weaponCubeData).Execute();
        }
    }
    #endregion
    #region Private Variables

    /// <summary>
    /// Cleared at the start of every DistributeDamage and filled by Propagate.
    /// </summary>
    Dictionary<CubeEntity, int>         _remainingDamage         = new Dictionary<CubeEntity, int>();
    Dictionary<int, EquipmentNode2>     _dictionaryToMachineNode = new Dictionary<int, EquipmentNode2>();
    WeaponCubeData                      _weaponCubeData          = new WeaponCubeData();
    List<CubeSegment>                   _affectedSegments        = new List<CubeSegment>(32);
    DamageCubeCommand                   _damageCommand;

    #endregion
}
