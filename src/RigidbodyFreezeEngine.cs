/*
 * Respawns a player's machine from a position sync. A coroutine removes the machine's cube
 * entities frame by frame, rebuilds its colliders and hit effects on a layer picked by local
 * versus remote and single versus multiplayer, and queues a spawn action. The next physics tick
 * runs that action: it activates the machine, places its rigidbody on the ground below the synced
 * position, registers the target and raises a completed load event. Start and Stop differ only in
 * holding a local player's rigidbody kinematic for one second, which also deactivates every
 * registered PhysicsComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class RigidbodyFreezeEngine : IPhysicallyTickable, IEngine
{
    [Inject]
    internal TargetDamageTracker TargetingService { private get; set; }
    [Inject]
    internal EntityGroupWriter EntityGroupWriter { private get; set; }
    [Inject]
    internal MachineLoader EntityMapper { private get; set; }
    [Inject]
    internal PlayerEventHub EventBus { private get; set; }
    [Inject]
    internal PoolRegistry AmmoService { private get; set; }
    [Inject]
    internal TargetIdIndex TargetingSystem { private get; set; }
    [Inject]
    internal TargetLockTracker WeaponCatalog { private get; set; }
    [Inject]
    internal StringTable2 ItemInfoProvider { private get; set; }
    [Inject]
    internal TargetRegistryService SlotProvider { private get; set; }
    [Inject]
    internal SelectionTracker HitDetector { private get; set; }
    [Inject]
    internal RigidbodyRegistry RigidbodyProvider { private get; set; }
    [Inject]
    internal TargetRegistry ShotQuery { private get; set; }

    /// <summary>
    /// Spawn actions queued by the coroutine and drained on the physics tick, so placement happens
    /// in the physics step.
    /// </summary>
    private FasterList<Action> _pendingActions = new FasterList<Action>();
    /// <summary>
    /// Filled by the engine framework through Add and Remove for the PhysicsComponent type named in
    /// AcceptedComponents.
    /// </summary>
    private FasterList<PhysicsComponent> _physicsComponents = new FasterList<PhysicsComponent>();

    internal void StartRigidbodyFreeze(PositionSyncData syncData)
    {
        TaskRunner.Instance.Run(ShotRoutine(syncData, true));
    }

    internal void StopRigidbodyFreeze(PositionSyncData syncData)
    {
        TaskRunner.Instance.Run(ShotRoutine(syncData, false));
    }

    private IEnumerator ShotRoutine(PositionSyncData syncData, bool isFrozen)
    {
        int playerId = syncData.Code;
        int machineId = SlotProvider.GetTargetId(TargetType.Player, playerId);
        // Marks the machine before its entities are removed below.
        EntityGroupWriter.MarkForRemoval(TargetType.Player, machineId);
        HashSet<CubeEntity> entityHandles = TargetingService.GetTargets(TargetType.Player, machineId);
        Rigidbody rigidbody = RigidbodyProvider.Get(TargetType.Player, machineId);

        // Repeats once per frame until this set is empty. The routine goes no further while it
        // still has entries.
        while (entityHandles.Count > 0)
        {
            EntityGroupWriter.RemoveEntities(entityHandles, TargetType.Player, machineId);
            yield return null;
        }

        bool isLocal = WeaponCatalog.IsLocalTarget(TargetType.Player, playerId);
        ColliderBoundsBuilder recoilEffect = ShotQuery.GetArg(TargetType.Player, machineId);
        HitEffectPool hitEffectPool = ShotQuery.GetGe(TargetType.Player, machineId);

        // 1.5 for the local player, 4 for any other player.
        float recoilStrength;
        if (isLocal)
            recoilStrength = 1.5f;
        else if (WorldSwitchController.IsMultiplayerTarget())
            recoilStrength = 4f;
        else
            recoilStrength = 4f;

        // Local player gets LayerIndex02. A remote player gets LayerIndex06 in single-player and
        // LayerIndex04 in multiplayer.
        int layer;
        if (isLocal)
            layer = PhysicsLayers.LayerIndex02;
        else if (!WorldSwitchController.IsMultiplayerTarget())
            layer = PhysicsLayers.LayerIndex06;
        else
            layer = PhysicsLayers.LayerIndex04;

        recoilEffect.Rebuild(layer, recoilStrength, rigidbody.transform);

        // Players not tracked here get rebuilt colliders but no spawn.
        if (HitDetector.Contains(playerId))
        {
            WeaponSessionData machine = EntityMapper.GetMachine(machineId);
            int group = WeaponCatalog.GetTargetGroup(TargetType.Player, playerId);
            // Only a Start call for the local player holds the body kinematic.
            if (isFrozen && isLocal)
                TaskRunner.Instance.Run(KinematicToggleRoutine(rigidbody, 1f));

            Action spawn = () =>
            {
                // Checked again when the tick runs, since membership can change between queuing
                // and execution.
                if (HitDetector.Contains(playerId))
                {
                    machine.Root.SetActive(true);
                    PlaceRigidbody(rigidbody, machine, syncData.Rotation, syncData.Position, syncData.Velocity, syncData.Acceleration);
                    // Only remote players are registered with the pool service.
                    if (!isLocal)
                        AmmoService.Register(playerId, machine.ShotIndex, machine.Hits);
                    TargetingSystem.AddTarget(TargetType.Player, playerId);
                    string playerName = ItemInfoProvider.GetString(playerId);
                    LoadRequest request = new LoadRequest(playerId, playerName, group, WeaponCatalog.IsLocalGroup(group), machine, false);
                    EventBus.RaiseCompleted(request);
                }
            };

            hitEffectPool.Refresh(rigidbody.transform, layer, recoilEffect, machine.Buffer.toOffset);
            // Queued after the hit-effect refresh, so the effects already exist when the spawn
            // runs.
            _pendingActions.Add(spawn);
        }
    }

    private IEnumerator KinematicToggleRoutine(Rigidbody rigidbody, float remainingTime)
    {
        // Holds the body kinematic and its physics components off for remainingTime seconds of
        // scaled game time. Under a near-zero time scale this lasts correspondingly longer.
        rigidbody.isKinematic = true;
        SetComponentsFrozen(true);

        // Subtracts before comparing, so it ends on the first frame where the summed delta reaches
        // remainingTime.
        while ((remainingTime -= Time.deltaTime) > 0f)
            yield return null;

        rigidbody.isKinematic = false;
        SetComponentsFrozen(false);
    }

    private void PlaceRigidbody(Rigidbody rigidbody, WeaponSessionData machine, Quaternion rotation, Vector3 position, Vector3 velocity, Vector3 angularVelocity)
    {
        TransformPair buffer = machine.Buffer;
        // The ray starts fromOffset.y above the synced position.
        Vector3 rayOrigin = position + Vector3.up * buffer.fromOffset.y;
        Vector3 centerOfMass = rigidbody.centerOfMass;
        // Sets the center-of-mass height to floor minus 0.2. Example: from.y 1, to.y 2 gives floor
        // 1.5; with com.y 1, offset is -0.5 and com.y becomes 1.3.
        float floor = buffer.toOffset.y - buffer.fromOffset.y * 0.5f;
        float offset = centerOfMass.y - floor;
        centerOfMass.y -= 0.2f + offset;

        RaycastHit hit;
        // Casts up to 16 units down against the hover mask. On a hit the rotation tilts to the
        // surface normal and the position snaps to the hit point.
        bool grounded = Physics.Raycast(rayOrigin, Vector3.down, out hit, 16f, PhysicsLayers.HoverMask);
        if (grounded)
        {
            Quaternion alignment = Quaternion.FromToRotation(Vector3.up, hit.normal);
            rotation = alignment * rotation;
            position = hit.point;
        }

        // Places the body so the adjusted center-of-mass point, rotated, lands exactly on the
        // target position.
        rigidbody.position = position - rotation * centerOfMass;
        rigidbody.rotation = rotation;
        // VelocityChange adds the vectors directly to linear and angular velocity, ignoring mass.
        rigidbody.AddForce(velocity, ForceMode.VelocityChange);
        rigidbody.AddTorque(angularVelocity, ForceMode.VelocityChange);
    }

    public void PhysicsTick(float deltaTime)
    {
        // Actions queued while this loop runs are executed in the same tick.
        while (_pendingActions.Count > 0)
        {
            _pendingActions[0].Invoke();
            // UnorderedRemoveAt does not keep list order, so after the first action the run order
            // need not match queuing order.
            _pendingActions.UnorderedRemoveAt(0);
        }
    }

    private void SetComponentsFrozen(bool frozen)
    {
        // Frozen true deactivates every registered component; false reactivates them.
        for (int i = 0; i < _physicsComponents.Count; i++)
            _physicsComponents[i].SetActive(!frozen);
    }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(PhysicsComponent) };
    }

    public void Add(IComponent component)
    {
        _physicsComponents.Add(component as PhysicsComponent);
    }

    public void Remove(IComponent component)
    {
        _physicsComponents.UnorderedRemove(component as PhysicsComponent);
    }
}
