/*
 * Drives a staged target lock for lock-on weapons and animates vehicle thrust visuals.
 * WeaponLockEngine keeps local ship nodes and loads lock parameters when the local player is given
 * a rocket launcher, seeker or nano beam. Once locking is enabled and the engine is ready, it runs
 * UpdateLock each tick. A ray from the screen centre starts a lock on a player it hits, or with
 * loose lock on the best target inside a view cone; the stage then climbs from 1 to 3 or is reset.
 * Stage changes go out through the lock-on command and the event dispatcher. ThrustVisualEngine
 * runs a per-frame coroutine that toggles thrust effect objects and tilts wing flaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Lock stages run 0 for none, 1 and 2 while locking, 3 for full lock; the lock state sits in the
/// private fields below and is shared between the tick path and the event handlers.
/// </summary>
internal sealed class WeaponLockEngine : IInitialize, ITickable, INodesEngine, IWaitForFrameworkDestruction, IQueryableNodeEngine
{
    [Inject]
    internal AiTeamService TargetDatabase { private  get; set; }
    [Inject]
    internal TargetRegistryService TargetIndexer { private  get; set; }
    [Inject]
    internal TargetLockTracker WeaponSlots { private  get; set; }
    [Inject]
    internal CrosshairContext LockIndicator { private  get; set; }
    [Inject]
    internal ICommandFactory CommandFactory { private  get; set; }
    [Inject]
    internal InventoryEvents EquipEvents { private  get; set; }
    [Inject]
    internal WeaponTargetMap LockSetSource { private  get; set; }
    [Inject]
    internal TargetIdIndex TargetAvailability { private  get; set; }
    [Inject]
    internal RigidbodyRegistry BodyLocator { private  get; set; }
    [Inject]
    internal HitRegistrar TargetEvents { private  get; set; }
    [Inject]
    internal ConfigProvider LockEvents { private  get; set; }

    /// <summary>
    /// Subscribes to the deselect, select, player-removed and zoom observers; each of these is
    /// removed again in OnFrameworkDestroyed, so the two lists must stay paired.
    /// </summary>
    public WeaponLockEngine(EventDispatcher2 eventDispatcher, ItemDescriptorObserver3 weaponDeselectedObserver,
        ItemDescriptorObserver weaponSelectedObserver, IntObserver4 playerRemovedObserver, ZoomObserver zoomObserver)
    {
        _eventDispatcher = eventDispatcher;
        _weaponDeselectedObserver = weaponDeselectedObserver;
        _weaponDeselectedObserver.AddAction(OnWeaponDeselected);
        _weaponSelectedObserver = weaponSelectedObserver;
        _weaponSelectedObserver.AddAction(OnWeaponSelected);
        _playerRemovedObserver = playerRemovedObserver;
        _playerRemovedObserver.AddAction(OnPlayerRemoved);
        _zoomObserver = zoomObserver;
        _zoomObserver.AddAction(OnZoomChanged);
    }

    /// <summary>
    /// Add depends on _localNodes, which is created here. The OnReady callback handed to jic is
    /// what sets the ready flag that Tick waits for.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        _localNodes = new Dictionary<int, ShipNodes>();
        // The lock-on command is built once and reused, with a fresh snapshot injected before each
        // Execute.
        _lockOnNotification = CommandFactory.Build<LockOnNotificationCommand>();
        EquipEvents.SubscribeItemAdded(OnItemAdded);
        TargetEvents.AddHitConfirmed(OnHitConfirmed);
        LockEvents.jic(OnReady);
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(ShipNodes) };
    }

    /// <summary>
    /// Keeps only nodes whose targeting reports local. Each one overwrites the stored local machine
    /// and player ids and is grouped by item descriptor, so OnItemAdded can read lock parameters
    /// from the first node of the equipped item.
    /// </summary>
    public void Add(INode node)
    {
        var shipNodes = node as ShipNodes;
        if (shipNodes.Targeting.IsLocal())
        {
            _localNodes[shipNodes.ID] = shipNodes;
            _localMachineId = shipNodes.Targeting.GetMachineId();
            _localPlayerId = shipNodes.Targeting.GetPlayerId();
            List<ShipNodes> nodesForItem;
            if (!_nodesByItem.TryGetValue(shipNodes.Presentation.itemDescriptor, out nodesForItem))
                _nodesByItem[shipNodes.Presentation.itemDescriptor] = nodesForItem = new List<ShipNodes>();
            nodesForItem.Add(shipNodes);
        }
    }

    /// <summary>
    /// Mirrors Add; the node leaves its item list, but an emptied list stays in the dictionary.
    /// </summary>
    public void Remove(INode node)
    {
        var shipNodes = node as ShipNodes;
        if (shipNodes.Targeting.IsLocal())
        {
            _localNodes.Remove(shipNodes.ID);
            _nodesByItem[shipNodes.Presentation.itemDescriptor].Remove(shipNodes);
        }
    }

    private IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }

    /// <summary>
    /// Both flags are needed: _lockEnabled follows the equipped weapon, while _isReady is set once
    /// by OnReady and never cleared.
    /// </summary>
    public void Tick(float delta)
    {
        if (_lockEnabled && _isReady)
            UpdateLock();
    }

    /// <summary>
    /// Undoes the subscriptions made in the constructor and in OnDependenciesInjected; jid is given
    /// the same OnReady callback that jic registered.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EquipEvents.UnsubscribeItemAdded(OnItemAdded);
        _weaponDeselectedObserver.RemoveAction(OnWeaponDeselected);
        _weaponSelectedObserver.RemoveAction(OnWeaponSelected);
        TargetEvents.RemoveHitConfirmed(OnHitConfirmed);
        _playerRemovedObserver.RemoveAction(OnPlayerRemoved);
        LockEvents.jid(OnReady);
        _zoomObserver.RemoveAction(OnZoomChanged);
    }

    /// <summary>
    /// A zoom change at full lock flags the cube for re-picking, so the next tick picks a new
    /// random highlighted cube.
    /// </summary>
    private void OnZoomChanged(ref float zoom)
    {
        if (_lockStage == 3)
            _retargetCube = true;
    }

    private void OnReady()
    {
        _isReady = true;
    }

    /// <summary>
    /// Drops the lock when the removed player is the current target.
    /// </summary>
    private void OnPlayerRemoved(ref int playerId)
    {
        if (_targetPlayerId == playerId && _isLocking)
            ResetLock();
    }

    /// <summary>
    /// An aimed, obstructed hit confirmation ends an active lock.
    /// </summary>
    private void OnHitConfirmed(TargetingContext context)
    {
        if (context.isObstructed && context.isAiming && _isLocking)
            ResetLock();
    }

    /// <summary>
    /// Acts only when the deselected item shares a lock category with the current item. Clearing
    /// _lockEnabled stops Tick, and ResetLock runs only if a stage had been reached, so the stage-0
    /// notification goes out only for an actual lock.
    /// </summary>
    private void OnWeaponDeselected(ref ItemDescriptor item)
    {
        if (_currentItem != null)
        {
            if (item.itemCategory == ItemCategory.RocketLauncher && _currentItem.itemCategory == ItemCategory.RocketLauncher
                || item.itemCategory == ItemCategory.Seeker && _currentItem.itemCategory == ItemCategory.Seeker
                || item.itemCategory == ItemCategory.NanoBeam && _currentItem.itemCategory == ItemCategory.NanoBeam)
            {
                _lockEnabled = false;
                _isLocking = _isChangingTarget = false;
                if (_lockStage > 0)
                    ResetLock();
            }
        }
    }

    /// <summary>
    /// Re-enables locking for a matching category but keeps the range and timings loaded by
    /// OnItemAdded; nano beams lock onto players in the local group, the other two onto players
    /// outside it.
    /// </summary>
    private void OnWeaponSelected(ref ItemDescriptor item)
    {
        if (_currentItem != null)
        {
            if (_currentItem.itemCategory == ItemCategory.RocketLauncher && item.itemCategory == ItemCategory.RocketLauncher
                || _currentItem.itemCategory == ItemCategory.Seeker && item.itemCategory == ItemCategory.Seeker
                || _currentItem.itemCategory == ItemCategory.NanoBeam && item.itemCategory == ItemCategory.NanoBeam)
            {
                _lockEnabled = true;
                _targetsAllies = item.itemCategory == ItemCategory.NanoBeam;
            }
        }
    }

    /// <summary>
    /// One lock update per tick. With no lock it tries to start one; if the locked target is gone
    /// it resets; otherwise it re-picks the tracked cube when needed, maintains the lock and
    /// handles switching to another player.
    /// </summary>
    private void UpdateLock()
    {
        // The aim ray starts at the screen centre and is tested only against the aim mask, up to
        // _maxRange.
        Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
        RaycastHit hit;
        bool hasHit = Physics.Raycast(ray.origin, ray.direction, out hit, _maxRange, PhysicsLayers.AimMask);
        bool targetDisabled = false;

        // targetDisabled stays false when the ray hits nothing or hits something other than a
        // player.
        if (hasHit && TargetTypeResolver.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player)
        {
            int hitMachineId = GetMachineId(hit.collider.gameObject.transform);
            foreach (var pair in _localNodes)
                targetDisabled = IsTargetDisabled(hitMachineId);
        }

        if (!_isLocking)
        {
            // A disabled player or a non-player hit falls through to the loose-lock search when
            // that mode is on. The group test must equal _targetsAllies: for nano beams only
            // same-group players start a lock, for the other weapons only players outside the
            // group.
            if (hasHit && TargetTypeResolver.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player && !targetDisabled)
            {
                int machineId = GetMachineId(hit.collider.gameObject.transform);
                int playerId = TargetIndexer.GetOwnerId(TargetType.Player, machineId);
                if (WeaponSlots.IsSameGroupAsLocal(TargetType.Player, playerId) == _targetsAllies)
                    StartLock(playerId, machineId, ref hit, ref ray);
            }
            else if (_isLooseLock)
            {
                FindLooseLockTarget();
            }
        }
        else if (!TargetAvailability.HasTarget(TargetType.Player, _targetPlayerId))
        {
            ResetLock();
        }
        else
        {
            // The cube is re-picked when it is missing, destroyed or flagged by a zoom change. The
            // pick walks the hash set to a random index: with 5 highlighted cubes, Range(0, 5)
            // gives 0 to 4, and a pick of 2 lands on the third element after the first MoveNext.
            if (_targetCube == null || _targetCube.IsDestroyed() || _retargetCube)
            {
                if (_targetMachineId >= 0)
                {
                    IVoxelGrid grid = LockSetSource.Get(TargetType.Player, _targetMachineId);
                    HashSet<CubeEntity> cubes = grid.GetHighlightedObjects();
                    if (cubes.Count > 0)
                    {
                        var cubeEnumerator = cubes.GetEnumerator();
                        int pick = UnityEngine.Random.Range(0, cubes.Count);
                        cubeEnumerator.MoveNext();
                        for (int i = 0; i < pick; i++)
                            cubeEnumerator.MoveNext();
                        _targetCube = cubeEnumerator.Current;
                        LockIndicator.SetLockPosition(_targetBody.worldCenterOfMass);
                        // A re-pick during full lock forces the lock-on command, so the new cube
                        // position is sent even when target notification is off.
                        if (_lockStage == 3 && _isLocking)
                            NotifyLockChanged(true);
                    }
                    else
                    {
                        ResetLock();
                    }
                    // The re-pick uses up this tick: the flag is cleared and MaintainLock is
                    // skipped until the next tick. With no highlighted cubes left, the lock is
                    // reset instead.
                    _retargetCube = false;
                    return;
                }
            }

            // While the lock holds, aiming at a different player starts a switch timer. The same
            // player must stay under the crosshair for _changeLockTime: first seen at 10.0 with
            // 0.5, the reset happens on the first tick at or after 10.5, and the next tick can
            // then lock the new player.
            if (MaintainLock(hasHit, ref hit, ref ray, targetDisabled) && hasHit)
            {
                if (TargetTypeResolver.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player && !targetDisabled)
                {
                    int machineId = GetMachineId(hit.collider.gameObject.transform);
                    if (machineId != _targetMachineId)
                    {
                        if (!_isChangingTarget || _pendingMachineId != machineId)
                        {
                            _isChangingTarget = true;
                            _changeTargetTime = Time.timeSinceLevelLoad + _changeLockTime;
                            _pendingMachineId = machineId;
                        }
                        else if (Time.timeSinceLevelLoad >= _changeTargetTime)
                        {
                            ResetLock();
                        }
                    }
                    else
                    {
                        // Aiming at the locked player again cancels a pending switch; a non-player
                        // or disabled hit does the same in the branch below.
                        _isChangingTarget = false;
                    }
                }
                else
                {
                    _isChangingTarget = false;
                }
            }
        }
    }

    /// <summary>
    /// Loose lock takes candidate ids from the linked targets of the local group for nano beams and
    /// from ready targets otherwise. Each available, enabled candidate whose centre of mass lies
    /// inside the cone is kept; a dot threshold of 0.9 is a half-angle of about 26 degrees.
    /// </summary>
    private void FindLooseLockTarget()
    {
        IList<int> targets;
        if (_targetsAllies)
            targets = WeaponSlots.GetLinkedTargets(TargetType.Player, WeaponSlots.GetLocalGroup());
        else
            targets = WeaponSlots.GetReadyTargets(TargetType.Player);

        Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
        Vector3 origin = ray.origin;
        Vector3 direction = ray.direction.normalized;

        for (int i = 0; i < targets.Count; i++)
        {
            int playerId = targets[i];
            int machineId = TargetIndexer.GetTargetId(TargetType.Player, playerId);
            bool disabled = IsTargetDisabled(machineId);
            if (TargetAvailability.HasTarget(TargetType.Player, playerId) && !disabled)
            {
                Rigidbody body = BodyLocator.Get(TargetType.Player, machineId);
                Vector3 toTarget = (body.worldCenterOfMass - origin).normalized;
                float dot = Vector3.Dot(direction, toTarget);
                if (dot > _lockOnConeDot)
                {
                    var candidate = new Candidate(toTarget, dot);
                    bool append = true;
                    // Inserting before the first smaller dot keeps _candidates sorted best first:
                    // 0.95 and 0.92 plus a new 0.93 gives 0.95, 0.93, 0.92. An equal dot goes
                    // after the existing entry.
                    for (int j = 0; j < _candidates.Count; j++)
                    {
                        if (_candidates[j].dot < dot)
                        {
                            _candidates.Insert(j, candidate);
                            append = false;
                            break;
                        }
                    }
                    if (append)
                        _candidates.Add(candidate);
                }
            }
        }

        // Each candidate is confirmed by a ray along its direction. The player actually hit may
        // differ from the candidate and must pass the same group test; the first success starts
        // the lock. The list is then cleared so the next search starts empty.
        if (_candidates.Count > 0)
        {
            for (int i = 0; i < _candidates.Count; i++)
            {
                RaycastHit hit;
                if (Physics.Raycast(ray.origin, _candidates[i].direction, out hit, _maxRange, PhysicsLayers.AimMask))
                {
                    TargetType type = TargetTypeResolver.GetTargetType(hit.collider.gameObject.layer);
                    if (type == TargetType.Player)
                    {
                        int machineId = GetMachineId(hit.collider.gameObject.transform);
                        int playerId = TargetIndexer.GetOwnerId(TargetType.Player, machineId);
                        if (WeaponSlots.IsSameGroupAsLocal(TargetType.Player, playerId) == _targetsAllies)
                        {
                            StartLock(playerId, machineId, ref hit, ref ray);
                            break;
                        }
                    }
                }
            }
            _candidates.FastClear();
        }
    }

    /// <summary>
    /// A machine counts as disabled only when its node is found and its position component reports
    /// not enabled; a machine with no node counts as enabled.
    /// </summary>
    private bool IsTargetDisabled(int machineId)
    {
        PlayerNode10 playerNode;
        if (GetNodesDB().TryQueryNode(machineId, out playerNode))
            return !playerNode.Position.IsEnabled();
        return false;
    }

    /// <summary>
    /// Decides whether the lock continues and advances its stage. A direct hit on the locked
    /// machine that also finds a cube refreshes the cube and body. Otherwise the lock holds only if
    /// the cube is unobstructed, inside the cone and within range.
    /// </summary>
    private bool MaintainLock(bool hasHit, ref RaycastHit hit, ref Ray ray, bool targetDisabled)
    {
        bool obstructed = false;
        bool hitTargetCube = false;
        float dot = 1f;

        if (hasHit && TargetTypeResolver.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player)
        {
            int machineId = GetMachineId(hit.collider.gameObject.transform);
            CubeEntity cube;
            if (machineId == _targetMachineId && TryGetTargetCube(ref hit, ref ray, machineId, out cube))
            {
                _targetCube = cube;
                _targetBody = hit.collider.attachedRigidbody;
                hitTargetCube = true;
            }
        }

        if (!hitTargetCube)
        {
            Ray centerRay = Camera.main.ScreenPointToRay(_screenCenter);
            Vector3 toCube = (GetTargetCubePosition() - centerRay.origin).normalized;
            dot = Vector3.Dot(centerRay.direction.normalized, toCube);
            // Bodies on LayerIndex19 skip the obstruction ray. For other bodies, a hit on a
            // non-player object or on another player marks the lock obstructed, while a hit on the
            // locked machine itself does not.
            if (_targetBody.gameObject.layer != PhysicsLayers.LayerIndex19)
            {
                RaycastHit obstacle;
                if (Physics.Raycast(centerRay.origin, toCube, out obstacle, _maxRange, PhysicsLayers.AimMask))
                {
                    TargetType type = TargetTypeResolver.GetTargetType(obstacle.collider.gameObject.layer);
                    if (type == TargetType.Player)
                    {
                        int machineId = GetMachineId(obstacle.collider.gameObject.transform);
                        if (machineId != _targetMachineId)
                            obstructed = true;
                    }
                    else
                    {
                        obstructed = true;
                    }
                }
            }
        }

        LockIndicator.SetLockPosition(_targetBody.worldCenterOfMass);
        // Range is compared squared: with _maxRange 100 the limit is 10000, so a centre of mass
        // 120 away (14400) fails.
        float sqrDistance = Vector3.SqrMagnitude(_targetBody.worldCenterOfMass - ray.origin);
        if ((hitTargetCube || !obstructed && dot > _lockOnConeDot && sqrDistance <= _maxRange * _maxRange) && !targetDisabled)
        {
            // The stage rises at most once per tick and only after _nextStageTime. With _lockTime
            // 2, StartLock sets stage 1 at t, stage 2 comes after t+1 and stage 3 after about t+2.
            // At stage 3 every passing tick pushes _releaseTime forward by _fullLockReleaseTime.
            if (_lockStage < 3 && Time.timeSinceLevelLoad > _nextStageTime)
            {
                _nextStageTime = Time.timeSinceLevelLoad + _lockTime / 2f;
                _lockStage++;
                LockIndicator.SetLockStage(_lockStage);
                NotifyLockChanged(false);
            }
            if (_lockStage == 3)
                _releaseTime = Time.timeSinceLevelLoad + _fullLockReleaseTime;
            return true;
        }

        // Grace period: an unobstructed target that has left the cone or range keeps the lock
        // until _releaseTime, which only stage 3 sets; an obstruction ends the lock at once.
        if (!obstructed && Time.timeSinceLevelLoad < _releaseTime)
            return true;

        ResetLock();
        return false;
    }

    /// <summary>
    /// A lock starts only when the voxel ray finds a cube on the hit machine; the first stage
    /// boundary is set half the lock time ahead.
    /// </summary>
    private void StartLock(int playerId, int machineId, ref RaycastHit hit, ref Ray ray)
    {
        CubeEntity cube;
        if (TryGetTargetCube(ref hit, ref ray, machineId, out cube))
        {
            _targetCube = cube;
            _targetPlayerId = playerId;
            _targetMachineId = machineId;
            _targetBody = hit.collider.attachedRigidbody;
            _nextStageTime = Time.timeSinceLevelLoad + _lockTime / 2f;
            _isLocking = true;
            _lockStage = 1;
            NotifyLockChanged(false);
            LockIndicator.SetLockPosition(GetTargetCubePosition());
            LockIndicator.SetLockStage(_lockStage);
        }
    }

    /// <summary>
    /// Leaves _targetPlayerId and _targetCube as they are, so the stage-0 notification below still
    /// carries the released player and cube.
    /// </summary>
    private void ResetLock()
    {
        _isLocking = _isChangingTarget = false;
        _lockStage = 0;
        _targetMachineId = -1;
        LockIndicator.SetLockStage(_lockStage);
        NotifyLockChanged(false);
    }

    /// <summary>
    /// The lock-on command goes out when forced, at stages 0 and 3, or at every stage when the
    /// weapon notifies its target. The motion event is dispatched on every call, with its flag set
    /// only at full lock. Both read _targetCube.gridPosition, so a cube must have been set before
    /// the first call.
    /// </summary>
    private void NotifyLockChanged(bool force)
    {
        if (force || _notifyTargetOfLock || _lockStage == 3 || _lockStage == 0)
        {
            var snapshot = new ItemSnapshot(_localMachineId, _targetPlayerId, _lockStage, _targetCube.gridPosition, _currentCategory);
            _lockOnNotification.Inject(snapshot);
            _lockOnNotification.Execute();
        }
        var motion = new MotionData(_localMachineId, _targetPlayerId, _targetMachineId, _lockStage == 3, _targetCube.gridPosition);
        _eventDispatcher.Dispatch(ref motion);
    }

    /// <summary>
    /// Handles the local player's item change only once a local ship node exists. Any lock is
    /// dropped, then lock parameters are copied from the first ship node registered for the item.
    /// If no node is registered for a lock item, _lockEnabled keeps its previous value; other
    /// categories disable locking.
    /// </summary>
    private void OnItemAdded(int playerId, ItemDescriptor item)
    {
        if (playerId == _localPlayerId && _localNodes.Count > 0)
        {
            _isLocking = _isChangingTarget = false;
            if (_lockStage > 0)
                ResetLock();
            _currentItem = item;
            _currentCategory = item.itemCategory;
            if (_currentCategory == ItemCategory.RocketLauncher || _currentCategory == ItemCategory.Seeker || _currentCategory == ItemCategory.NanoBeam)
            {
                List<ShipNodes> nodesForItem;
                if (_nodesByItem.TryGetValue(item, out nodesForItem) && nodesForItem.Count > 0)
                {
                    ShipNodes shipNodes = nodesForItem[0];
                    IEffectHandle movement = shipNodes.Movement;
                    _maxRange = shipNodes.Ammunition.maxRange;
                    _lockTime = movement.lockTime;
                    _changeLockTime = movement.changeLockTime;
                    _lockOnConeDot = movement.lockOnConeDot;
                    _fullLockReleaseTime = movement.fullLockReleaseTime;
                    _isLooseLock = movement.isLooseLock;
                    _notifyTargetOfLock = movement.notifyTargetOfLock;
                    _lockEnabled = true;
                    _targetsAllies = _currentCategory == ItemCategory.NanoBeam;
                }
            }
            else
            {
                _lockEnabled = false;
            }
        }
    }

    /// <summary>
    /// Machine ids are resolved from the root object of the hit collider, so a hit on any child
    /// part maps to the whole machine.
    /// </summary>
    private int GetMachineId(Transform hitTransform)
    {
        GameObject root = TransformUtility.GetRoot(hitTransform);
        return TargetDatabase.GetTargetId(TargetType.Player, root);
    }

    /// <summary>
    /// Runs one batched voxel raycast against the machine's grid, seeded with the physics hit point
    /// and the aim ray. Only the first result is read, and its cell index gives the cube. Returns
    /// false with a null cube when nothing is hit.
    /// </summary>
    private bool TryGetTargetCube(ref RaycastHit hit, ref Ray ray, int machineId, out CubeEntity cube)
    {
        IVoxelGrid grid = LockSetSource.Get(TargetType.Player, machineId);
        Rigidbody body = BodyLocator.Get(TargetType.Player, machineId);
        _raycastBuffer.Setup(hit.point, body, ray.origin, ray.direction, _maxRange, grid, TargetType.Player, default(Byte3?));
        var results = new TargetTrackingData[1];
        int hits = RaycastBatch.Run(_raycastBuffer, results);
        if (hits > 0)
        {
            cube = grid.GetCellView(results[0].Result.cellIndex).GetTarget();
            return true;
        }
        cube = null;
        return false;
    }

    /// <summary>
    /// Converts the cube's grid position to a local offset, rotates it by the body's rotation and
    /// adds the body's position to get the cube's world position.
    /// </summary>
    private Vector3 GetTargetCubePosition()
    {
        Vector3 position = _targetBody.position + _targetBody.rotation * TargetGridMath.ToWorldPosition(_targetCube.gridPosition, TargetType.Player);
        return position;
    }

    /// <summary>
    /// One loose-lock candidate: the unit direction from the camera to a target's centre of mass,
    /// and that direction's dot with the view direction.
    /// </summary>
    private struct Candidate
    {
        public Vector3 direction;
        public float dot;

        public Candidate(Vector3 direction, float dot)
        {
            this.direction = direction;
            this.dot = dot;
        }
    }

    private IEngineNodeDB _nodesDB;
    private int _localMachineId;
    private ItemCategory _currentCategory;
    private int _localPlayerId;
    private bool _lockEnabled;
    private int _lockStage;
    private bool _targetsAllies;
    private int _targetPlayerId;
    /// <summary>
    /// -1 means no locked machine; UpdateLock skips cube re-picking while the id is negative.
    /// </summary>
    private int _targetMachineId = -1;
    /// <summary>
    /// The cube the lock tracks; it is set by StartLock, by MaintainLock on a direct hit and by
    /// re-picking.
    /// </summary>
    private CubeEntity _targetCube;
    private Rigidbody _targetBody;
    private float _maxRange;
    private float _lockTime;
    private float _changeLockTime;
    private float _fullLockReleaseTime;
    private bool _isLooseLock;
    private bool _notifyTargetOfLock;
    private float _lockOnConeDot;
    private bool _isLocking;
    private float _nextStageTime;
    private float _releaseTime;
    private int _pendingMachineId;
    private bool _isChangingTarget;
    private float _changeTargetTime;
    /// <summary>
    /// Computed once from the screen size when the engine is created.
    /// </summary>
    private Vector3 _screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
    private Dictionary<int, ShipNodes> _localNodes;
    private RaycastBatch.RaycastBuffer _raycastBuffer = new RaycastBatch.RaycastBuffer();
    /// <summary>
    /// Ship nodes grouped by the item they carry; OnItemAdded reads the first node of each list.
    /// </summary>
    private Dictionary<ItemDescriptor, List<ShipNodes>> _nodesByItem = new Dictionary<ItemDescriptor, List<ShipNodes>>(24);
    /// <summary>
    /// Reused across loose-lock searches and cleared after each one.
    /// </summary>
    private FasterList<Candidate> _candidates = new FasterList<Candidate>(12);
    private bool _isReady;
    private bool _retargetCube;
    private LockOnNotificationCommand _lockOnNotification;
    private ItemDescriptor _currentItem;
    private EventDispatcher2 _eventDispatcher;
    private ItemDescriptorObserver3 _weaponDeselectedObserver;
    private ItemDescriptorObserver _weaponSelectedObserver;
    private IntObserver4 _playerRemovedObserver;
    private ZoomObserver _zoomObserver;
}

/// <summary>
/// Runs its own endless coroutine, started from Ready, instead of ticking; each frame it visits
/// every vehicle node whose weapons are not disabled.
/// </summary>
internal sealed class ThrustVisualEngine : IQueryableNodeEngine, ICallBackOnAddEngine
{
    public IEngineNodeDB GetEngineNodes()
    {
        return _nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }

    public void Ready()
    {
        TaskRunner.Instance.Run(Update());
    }

    private IEnumerator Update()
    {
        while (true)
        {
            var totalNodes = GetEngineNodes().QueryNodes<VehicleComponentsNode>();
            for (int i = 0; i < totalNodes.Count; ++i)
            {
                var vehicleNode = totalNodes[i];
                if(vehicleNode.weapons.disabled)
                    continue;
                
                _updateShipRigidbodyRotation(vehicleNode);
                _updateShipWingRotation(vehicleNode);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Switches sound objects: the on object is turned off every frame, and the thrust object is
    /// active only while the engine's forward is within about 8 degrees of the body's forward or
    /// its reverse, that is, an absolute dot above 0.99. SetActive is called only when the state
    /// changes.
    /// </summary>
    private void _updateShipRigidbodyRotation(VehicleComponentsNode vehicleNode)
    {
        var targetForward = vehicleNode.engine.Transform;
        var thisForward = vehicleNode.vehicleBody.rb.transform;
        var thrustSFXGameObject = vehicleNode.aerofoilGfx.thrustSFXGameObject;
        var onSFXGameObject = vehicleNode.aerofoilGfx.onSFXGameObject;
        if(onSFXGameObject.activeSelf) 
            onSFXGameObject.SetActive(false);

        if (Mathf.Abs(Vector3.Dot(targetForward.forward, thisForward.forward)) > 0.99f)
        {
            if(!thrustSFXGameObject.activeSelf)
                thrustSFXGameObject.SetActive(true);
        }
        else
        {
            if (thrustSFXGameObject.activeSelf)
                thrustSFXGameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Tilts the flap about its local x axis while the engine is aligned as above. Flap speed is
    /// clamped to 15 and blends the up vector with the direction of movement: at speed 7.5 each has
    /// weight 0.5, and at 15 only movement counts. Each frame the flap turns by the blend's dot
    /// with its own up, times 7.5 degrees.
    /// </summary>
    private void _updateShipWingRotation(VehicleComponentsNode vehicleNode)
    {
        var targetForward = vehicleNode.engine.Transform;
        var thisForward = vehicleNode.vehicleBody.rb.transform;
        var lastPos = vehicleNode.aerofoilGfx.lastPos;
        var flapT = vehicleNode.aerofoilGfx.flapT;
        
        if (Mathf.Abs(Vector3.Dot(targetForward.forward, thisForward.forward)) > 0.99f)
        {
            var deltaFlap = (flapT.position - lastPos) / Time.deltaTime;
            var defaultDir = Vector3.up * (1.0f - ((1.0f / 15.0f) * Mathf.Clamp(deltaFlap.magnitude, 0.0f, 15.0f)));
            deltaFlap = deltaFlap.normalized * (1.0f / 15.0f) * Mathf.Clamp(deltaFlap.magnitude, 0.0f, 15.0f);
            
            deltaFlap = (deltaFlap + defaultDir).normalized;
            var dotResult = Vector3.Dot(deltaFlap, flapT.up);
            flapT.Rotate(dotResult * 7.5f, 0,0);
            // lastPos is updated only on aligned frames, so after a misaligned stretch the next
            // velocity is measured from the last aligned position.
            vehicleNode.aerofoilGfx.lastPos = flapT.position;
        }
    }

    private IEngineNodeDB _nodesDB;
}
