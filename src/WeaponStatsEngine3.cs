/*
 * Applies loaded weapon stats to each VehicleNode5 as it is added. The item descriptor, converted
 * to an item key, selects the stats. Rotation values go to the body handle and lock timings go to
 * the effects handle, and removal does nothing.
 */
using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class WeaponStatsEngine3 : WeaponStatsLoader, INodesEngine, INodeEngine, IEngine
{
    public Type[] AcceptedNodes()
    {
        return new Type[1] { typeof(VehicleNode5) };
    }

    public void Add(INode node)
    {
        VehicleNode5 vehicleNode = node as VehicleNode5;
        WeaponStatsData data = weaponStats[ItemKeys.ToItemKey(vehicleNode.renderer.itemDescriptor)];
        ApplyStats(vehicleNode, data);
    }

    public void Remove(INode node)
    {
    }

    private void ApplyStats(VehicleNode5 vehicleNode, WeaponStatsData data)
    {
        IBodyHandle body = vehicleNode.body;
        IEffectHandle effects = vehicleNode.effects;
        ApplyRotationStats(body, data);
        ApplyLockStats(effects, data);
    }

    /// <summary>
    /// The stats are stored in degrees and converted to radians here, so a maxRotationSpeed of 90
    /// becomes about 1.5708.
    /// </summary>
    private void ApplyRotationStats(IBodyHandle body, WeaponStatsData data)
    {
        body.maxRotationSpeedRad = data.maxRotationSpeed * ((float)Math.PI / 180f);
        body.maxRotationAccelerationRad = data.rotationAcceleration * ((float)Math.PI / 180f);
        body.initialRotationSpeedRad = data.initialRotationSpeed * ((float)Math.PI / 180f);
    }

    private void ApplyLockStats(IEffectHandle effects, WeaponStatsData data)
    {
        effects.lockTime = data.lockTime;
        effects.fullLockReleaseTime = data.fullLockReleaseTime;
        effects.changeLockTime = data.changeLockTime;
    }
}
