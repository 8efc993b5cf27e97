/*
 * Drives aiming and firing for ClientEntityNode entries, both on the physics tick and on events.
 * Each tick copies every node's pose from Health to its transform. For nodes with active
 * CameraData, the tick then prunes aim colliders and either dispatches the machine id on
 * _shotObservable or drops the aim when GameState no longer has the target. A shot is fired from
 * an emitter's shotIsGoingToBeFired event, or from a spawn of a node that has colliders. Fire
 * picks a close highlighted cube, runs DamageCubeCommand, cancels velocity along a named
 * collider's line and dispatches hit effects, and for a local weapon it also shakes the camera.
 * Target-damaged, part-disabled and item-change events can reset aiming.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;

internal sealed class ShotEngine : SingleNodeEngine<ClientEntityNode>, IInitialize, IPhysicallyTickable, IWaitForFrameworkDestruction, IQueryableNodeEngine
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    PowerFlowSolver _cache;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    WeaponTargetMap _catalog;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    RigidbodyRegistry _factory;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    ICommandFactory _commandFactory;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    TargetIdIndex _gameState;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    HitRegistrar _weaponRules;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    InventoryEvents _itemEvents;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    CrosshairContext _cameraShaker;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    ElapsedTimer _targetEvents;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    IEngineNodeDB _nodesDB;
    IntObservable4 _shotObservable;
    EnergyChannel _energyChannel;
    InnerChannelObserver _spawnObserver;
    DamageCubeCommand _damageCubeCommand;
    /// <summary>
    /// Reused buffer: DamageCubes clears it before each BuildResultList call, and the same list
    /// object is handed to the command through _weaponCubeData.
    /// </summary>
    List<CubeSegment> _segments = new List<CubeSegment>(32);
    /// <summary>
    /// One instance, reconfigured for every hit rather than allocated anew.
    /// </summary>
    WeaponCubeData _weaponCubeData = new WeaponCubeData();

    /// <summary>
    /// OnSpawn is registered here, before injection, and is removed only in OnFrameworkDestroyed.
    /// </summary>
    public ShotEngine(EnergyChannel a, IntObservable4 b, InnerChannelObserver c)
    {
        _shotObservable = b;
        _energyChannel = a;
        _spawnObserver = c;
        _spawnObserver.AddAction(OnSpawn);
    }

    [Inject]
    internal PowerFlowSolver Cache { get { return _cache; } private set { _cache = value; } }

    [Inject]
    internal WeaponTargetMap Catalog { get { return _catalog; } private set { _catalog = value; } }

    [Inject]
    internal RigidbodyRegistry Factory { get { return _factory; } private set { _factory = value; } }

    [Inject]
    internal ICommandFactory CommandFactory { get { return _commandFactory; } private set { _commandFactory = value; } }

    [Inject]
    internal TargetIdIndex GameState { get { return _gameState; } private set { _gameState = value; } }

    [Inject]
    internal HitRegistrar WeaponRules { private get { return _weaponRules; } set { _weaponRules = value; } }

    [Inject]
    internal InventoryEvents ItemEvents { get { return _itemEvents; } set { _itemEvents = value; } }

    [Inject]
    internal CrosshairContext CameraShaker { get { return _cameraShaker; } set { _cameraShaker = value; } }

    [Inject]
    internal ElapsedTimer TargetEvents { get { return _targetEvents; } private set { _targetEvents = value; } }

    public IEngineNodeDB nodesDB { private get { return _nodesDB; } set { _nodesDB = value; } }

    public void AssignNodesDB(IEngineNodeDB a)
    {
        nodesDB = a;
    }

    /// <summary>
    /// Runs once the injected properties are set; the damage command is built a single time and
    /// reused for every hit.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        _damageCubeCommand = CommandFactory.Build<DamageCubeCommand>();
        WeaponRules.AddTargetDamaged(OnTargetDamaged);
        ItemEvents.SubscribeItemAdded(OnItemChanged);
        ItemEvents.SubscribeItemRemoved(OnItemChanged);
    }

    /// <summary>
    /// Undoes the subscriptions made in the constructor and in OnDependenciesInjected; the per-node
    /// ones made in Add are undone in Remove.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        WeaponRules.RemoveTargetDamaged(OnTargetDamaged);
        ItemEvents.UnsubscribeItemAdded(OnItemChanged);
        ItemEvents.UnsubscribeItemRemoved(OnItemChanged);
        _spawnObserver.RemoveAction(OnSpawn);
    }

    /// <summary>
    /// Each added node hooks its emitter and its part-enabled notifications, and registers
    /// OnTargetDamaged with WeaponRules again; Remove reverses all three.
    /// </summary>
    protected override void Add(ClientEntityNode a)
    {
        a.Emitter.shotIsGoingToBeFired.subscribers += OnShotFired;
        a.Network.isPartEnabled.NotifyOnValueSet(OnPartEnabledChanged);
        WeaponRules.AddTargetDamaged(OnTargetDamaged);
    }

    protected override void Remove(ClientEntityNode a)
    {
        a.Emitter.shotIsGoingToBeFired.subscribers -= OnShotFired;
        a.Network.isPartEnabled.StopNotify(OnPartEnabledChanged);
        WeaponRules.RemoveTargetDamaged(OnTargetDamaged);
    }

    /// <summary>
    /// Acts only on a disable (b false) for a node that is still in the database; re-enabling
    /// changes nothing.
    /// </summary>
    void OnPartEnabledChanged(int a, bool b)
    {
        ClientEntityNode shotNode;
        if (!b && nodesDB.TryQueryNode(a, out shotNode))
        {
            AmmoContainer targeting = shotNode.AmmoContainer;
            targeting.SetAiming(false);
            targeting.GetColliders().FastClear();
        }
    }

    void IPhysicallyTickable.PhysicsTick(float a)
    {
        // The pose copy runs for every node on each tick; the firing logic below runs only for
        // nodes whose CameraData is active.
        var nodes = nodesDB.QueryNodes<ClientEntityNode>();
        for (int x = 0; x < nodes.Count; x++)
        {
            ClientEntityNode shotNode = nodes[x];
            var tr = shotNode.Movement.Transform;
            var health = shotNode.Health;
            tr.localPosition = health.GetPosition();
            tr.localRotation = health.GetRotation();

            if (shotNode.CameraData.IsActive())
            {
                AmmoContainer targeting = shotNode.AmmoContainer;
                ProcessFiring(targeting);
                // While aiming at a live target, the machine id is dispatched on every physics
                // tick; a lost target drops the aim and its colliders.
                if (targeting.IsAiming())
                {
                    // The target is looked up by target type and the GetMaxAmmo value, the same
                    // key that OnTargetDamaged compares against.
                    if (GameState.HasTarget(targeting.GetTargetType(), targeting.GetMaxAmmo()))
                    {
                        int machineId = shotNode.Ammo.GetMachineId();
                        _shotObservable.Dispatch(ref machineId);
                    }
                    else
                    {
                        targeting.SetAiming(false);
                        targeting.GetColliders().FastClear();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops colliders that are on LayerIndex19 or inactive in the hierarchy; UnorderedRemoveAt
    /// fills slot x from the end, so x-- checks that slot again. Aiming stops when a removal
    /// empties the list: a single inactive collider gives count 0 and SetAiming(false), while a
    /// list that was empty on entry leaves aiming as it was.
    /// </summary>
    void ProcessFiring(AmmoContainer targeting)
    {
        for (int x = 0; x < targeting.GetColliders().Count; x++)
        {
            GameObject hitObject = targeting.GetColliders()[x].gameObject;
            if (hitObject.layer == PhysicsLayers.LayerIndex19 || !hitObject.activeInHierarchy)
            {
                targeting.GetColliders().UnorderedRemoveAt(x);
                x--;
            }

            if (targeting.GetColliders().Count <= 0)
                targeting.SetAiming(false);
        }
    }

    void OnSpawn(ref SpawnPoint a)
    {
        ClientEntityNode shotNode;
        // Spawning fires only for a known node that already has colliders; TryFire still re-checks
        // the target.
        if (nodesDB.TryQueryNode(a.SpawnId, out shotNode) && shotNode.AmmoContainer.GetColliders().Count > 0)
        {
            TryFire(shotNode);
        }
    }

    void OnShotFired(Emitter a, int b)
    {
        FireLocalWeapon(b);
    }

    /// <summary>
    /// Fires at most one node per shot event: the first in query order that is local, camera-active
    /// and aiming.
    /// </summary>
    void FireLocalWeapon(int a)
    {
        var nodes = nodesDB.QueryNodes<ClientEntityNode>();
        for (int x = 0; x < nodes.Count; x++)
        {
            ClientEntityNode shotNode = nodes[x];
            if (shotNode.Ammo.IsLocal() && shotNode.CameraData.IsActive() && shotNode.AmmoContainer.IsAiming())
            {
                TryFire(shotNode);
                return;
            }
        }
    }

    void TryFire(ClientEntityNode a)
    {
        AmmoContainer targeting = a.AmmoContainer;
        // A vanished target cancels aiming instead of firing.
        if (GameState.HasTarget(targeting.GetTargetType(), targeting.GetMaxAmmo()))
        {
            Fire(a, targeting);
        }
        else
        {
            targeting.SetAiming(false);
            targeting.GetColliders().FastClear();
        }
    }

    /// <summary>
    /// Finds the first collider with the looked-up name and removes the player's velocity along the
    /// line from that collider to this node, whichever way the velocity points. With velocity
    /// (0,0,5) and direction (0,0,-1), the dot is -5, and a change of (0,0,-5) leaves (0,0,0);
    /// VelocityChange ignores mass.
    /// </summary>
    void CancelApproachVelocity(ClientEntityNode a)
    {
        FasterList<Collider> colliders = a.AmmoContainer.GetColliders();
        for (int x = 0; x < a.AmmoContainer.GetColliders().Count; x++)
        {
            if (colliders[x].name.Equals(StringLookup.Lookup(1458819749)))
            {
                Vector3 direction = (a.Movement.Transform.position - colliders[x].transform.position).normalized;
                Rigidbody playerRigidbody = Factory.Get(TargetType.Player, a.Ammo.GetMachineId());
                float approachSpeed = Vector3.Dot(playerRigidbody.velocity, direction);
                playerRigidbody.AddForce(direction * -approachSpeed, ForceMode.VelocityChange);
                return;
            }
        }
    }

    /// <summary>
    /// GetAmmoCount supplies the id for both the voxel grid and the rigidbody. With no cube in
    /// range, Fire returns before any damage, effects or camera work.
    /// </summary>
    void Fire(ClientEntityNode a, AmmoContainer b)
    {
        Vector3 fromPosition = a.Movement.Transform.position;
        WeaponConfig weapon = a.Ammo;
        IVoxelGrid grid = Catalog.Get(b.GetTargetType(), b.GetAmmoCount());
        Rigidbody targetRigidbody = Factory.Get(b.GetTargetType(), b.GetAmmoCount());
        CubeEntity cube = FindClosestCube(fromPosition, targetRigidbody, grid, b.GetTargetType());
        if (cube == null)
            return;

        DamageCubes(a, b.GetAmmoCount(), cube, b.GetAimPoint(), b.GetTargetType());
        CancelApproachVelocity(a);
        // Effects run for every hit; isSameTeam compares GetMaxAmmo with the weapon's team.
        SpawnHitEffects(a, fromPosition, Quaternion.identity, b.GetTargetType(), b.GetMaxAmmo() == weapon.GetTeam(), weapon.IsLocal(), targetRigidbody);
        // Camera shake, the energy dispatch and CameraShaker.Play(0) happen only for a local
        // weapon.
        if (weapon.IsLocal())
        {
            ShakeCamera(a.CameraShake);
            float intensity = a.Audio.GetValue();
            _energyChannel.Dispatch(ref intensity);
            CameraShaker.Play(0);
        }
    }

    void DamageCubes(ClientEntityNode a, int machineId, CubeEntity cube, Vector3 hitPoint, TargetType targetType)
    {
        ShotStats stats = a.ShotStats;
        // Cache turns the hit cube and five shot stats into a cube-to-int map, which
        // BuildResultList then converts into segments for machineId.
        Dictionary<CubeEntity, int> costs = Cache.CalculateCosts(cube, stats.BaseDamage(), stats.DamageModifier(), stats.DamageMultiplier(), stats.DamageBoost(), stats.DamageSpread());
        _segments.Clear();
        Cache.BuildResultList(machineId, costs, ref _segments);
        // With no segments, no command runs.
        if (_segments.Count > 0)
        {
            // Only the first segment anchors the hit: the offset is the hit point minus that
            // cube's world position, while the whole list goes to the command.
            CubeSegment segment = _segments[0];
            Rigidbody segmentRigidbody = Factory.Get(targetType, segment.machineId);
            Vector3 cubePosition = TargetGridMath.GetWorldPosition(segment.gridPosition, segmentRigidbody, targetType);
            Vector3 offset = hitPoint - cubePosition;
            _weaponCubeData.Configure(a.Ammo.GetMachineId(), offset, Vector3.zero, a.ItemHolder.itemDescriptor, _segments, TargetEvents.GetElapsedSeconds(), targetType, 0);
            _damageCubeCommand.Inject(_weaponCubeData).Execute();
        }
    }

    CubeEntity FindClosestCube(Vector3 a, Rigidbody b, IVoxelGrid c, TargetType targetType)
    {
        CubeEntity closest = null;
        float closestSqrDistance = float.MaxValue;
        // Only highlighted cubes are candidates; each grid position is rotated by the rigidbody's
        // rotation and then shifted by its position to reach world space.
        HashSet<CubeEntity> cubes = c.GetHighlightedObjects();
        HashSet<CubeEntity>.Enumerator e = cubes.GetEnumerator();
        while (e.MoveNext())
        {
            CubeEntity cube = e.Current;
            Vector3 cubePosition = TargetGridMath.ToWorldPosition(cube.gridPosition, targetType);
            cubePosition = b.rotation * cubePosition;
            cubePosition += b.position;
            float sqrDistance = (cubePosition - a).sqrMagnitude;
            // A cube counts only when it is under 10 units away (squared distance below 100). The
            // early return fires only when a later cube improves on the current best and is under
            // 2 units; the first accepted cube never ends the search. Example: cubes at 3 and then
            // 1.5 units give squared distances 9 and then 2.25, so the second replaces the first
            // and returns. HashSet order decides which cube meets that rule first.
            if (closest == null && sqrDistance < 100f)
            {
                closest = cube;
                closestSqrDistance = sqrDistance;
            }
            else if (closest != null && sqrDistance < closestSqrDistance && sqrDistance < 100f)
            {
                closest = cube;
                closestSqrDistance = sqrDistance;
                if (sqrDistance < 4f)
                    return closest;
            }
        }
        return closest;
    }

    void SpawnHitEffects(ClientEntityNode a, Vector3 position, Quaternion rotation, TargetType targetType, bool isSameTeam, bool isLocal, Rigidbody targetRigidbody)
    {
        SpawnDescriptor descriptor = new SpawnDescriptor(targetType, a.ItemHolder.itemDescriptor, a.Ammo.IsEnemy(), true, false, position, rotation, Vector3.up, isSameTeam, isLocal, targetRigidbody != null, null, 0, true, false);
        // TeamBase adds hitProtonium and EqualizerCrystal adds hitEqualizer; hitEnemy is
        // dispatched for every target type, so those two types get both.
        if (targetType == TargetType.TeamBase)
        {
            a.Effects.hitProtonium.Dispatch(ref descriptor);
        }
        else if (targetType == TargetType.EqualizerCrystal)
        {
            a.Effects.hitEqualizer.Dispatch(ref descriptor);
        }
        a.Effects.hitEnemy.Dispatch(ref descriptor);
    }

    void OnTargetDamaged(int a, int b)
    {
        var nodes = nodesDB.QueryNodes<ClientEntityNode>();
        for (int x = 0; x < nodes.Count; x++)
        {
            ClientEntityNode shotNode = nodes[x];
            AmmoContainer targeting = shotNode.AmmoContainer;
            // Every aiming node whose GetMaxAmmo matches the damaged id stops aiming and drops its
            // colliders.
            if (targeting.IsAiming() && targeting.GetMaxAmmo() == a)
            {
                targeting.SetAiming(false);
                if (targeting.GetColliders().Count > 0)
                    targeting.GetColliders().FastClear();
            }
        }
    }

    void OnItemChanged(int a, ItemDescriptor b)
    {
        var nodes = nodesDB.QueryNodes<ClientEntityNode>();
        for (int x = 0; x < nodes.Count; x++)
        {
            ClientEntityNode shotNode = nodes[x];
            if (shotNode.Ammo.GetMachineId() == a)
            {
                MachineEvents events = shotNode.MachineEvents;
                int nodeId = shotNode.ID;
                // Added and removed events share this handler, so the outcome depends only on
                // whether b equals the node's own descriptor: equal dispatches OnStart, otherwise
                // OnStop fires and the aim is reset.
                if (b.Equals(shotNode.ItemHolder.itemDescriptor))
                {
                    events.GetOnStart().Dispatch(ref nodeId);
                }
                else
                {
                    events.GetOnStop().Dispatch(ref nodeId);
                    AmmoContainer targeting = shotNode.AmmoContainer;
                    targeting.SetAiming(false);
                    if (targeting.GetColliders().Count > 0)
                        targeting.GetColliders().FastClear();
                }
            }
        }
    }

    void ShakeCamera(ICameraShakeSource a)
    {
        CameraShake cameraShake = a.GetCameraShake();
        if (cameraShake != null)
        {
            // Clamped before use: an intensity of 12 becomes 10.1 and a negative duration becomes
            // 0; without a CameraShake nothing happens.
            float intensity = Mathf.Clamp(a.GetShakeIntensity(), 0f, 10.1f);
            float duration = Mathf.Clamp(a.GetShakeDuration(), 0f, 15f);
            cameraShake.StartShake(intensity, duration);
        }
    }
}
