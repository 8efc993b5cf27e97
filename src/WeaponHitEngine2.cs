/*
 * Resolves the hits of multi-ray weapon shots fired by local weapons and reports them. Particle
 * nodes are kept by id, and their fired dispatchers call OnFired. ProcessShots casts one ray per
 * shot direction through HitSweep. Each hit then becomes either a target-hit or an other-hit event
 * on the node's hit dispatchers. Hits are also collected for the locked-hit slots and the parallel
 * hit lists, which are packed into a snapshot that a multiple-misses command sends. The lists, the
 * target id set and the reported flag are shared per-shot state reset around each shot, so shots
 * are processed one at a time.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

internal sealed class WeaponHitEngine2 : SingleNodeEngine<ParticleNode>, IInitialize

{

    [Inject]
    internal AiTeamService TargetRegistry { private get; set; }

    [Inject]
    internal TargetRegistryService HitResolver { private get; set; }

    [Inject]
    internal TargetLockTracker TargetChecker { private get; set; }

    [Inject]
    internal WeaponTargetMap ShotSettings { private get; set; }

    [Inject]
    internal ICommandFactory CommandFactory { get; private set; }

    [Inject]
    internal ElapsedTimer ShotStore { get; private set; }

    void IInitialize.OnDependenciesInjected()
    {
        _missesCommand = CommandFactory.Build<MultipleFireMissesCommand2>();
    }

    protected override void Add(ParticleNode node)

    {
        // Dictionary.Add throws if the same node id is added twice.
        _nodes.Add(node.ID, node);

        node.SecondaryComponent.GetFiredDispatcher().subscribers += OnFired;
    }

    protected override void Remove(ParticleNode node)

    {
        _nodes.Remove(node.ID);

        node.SecondaryComponent.GetFiredDispatcher().subscribers -= OnFired;
    }

    private void OnFired(IMultiRayShotComponent sender, int nodeId)

    {
        ParticleNode node;

        // Only nodes whose shield reports IsLocal are processed.
        if (_nodes.TryGetValue(nodeId, out node) && node.shield.IsLocal())
        {
            ProcessShots(node);

            // Cleared after the shot so the next shot treats every target as new again.
            _hitTargetIds.Clear();

            _otherHitReported = false;
        }
    }

    private void ProcessShots(ParticleNode node)
    {
        // Clears the parallel hit lists and the locked hits. It does not clear _hitTargetIds or
        // _otherHitReported; OnFired resets those after the shot.
        ClearHits();

        int nodeId = node.ID;

        float maxRange = node.cooldown.maxRange;

        Vector3 origin = node.identity.Transform.position;

        HitSweep.RayData ray = new HitSweep.RayData();

        HitSweep.HitState state = new HitSweep.HitState();

        TargetTrackingData hit = new TargetTrackingData();

        ray.gnx = origin;

        ray.gnz = maxRange;

        state.god = ShotSettings;

        state.goa = TargetRegistry;

        state.goc = HitResolver;

        state.gob = TargetChecker;

        state.gof = TargetChecker.GetLocalTargetId();

        state.gog = false;

        state.goe = StringLookup.Lookup(1458820053);

        FasterList<Vector3> directions = node.SecondaryComponent.GetShotDirections();

        int hitCount = 0;

        for (int i = 0; i < directions.Count; i++)
        {
            ray.gny = directions[i];

            // HitSweep fills hit for this direction. Rays that hit nothing are skipped and do not
            // count toward hitCount.
            bool hasHit = HitSweep.gnt(ref ray, ref state, ref hit);

            if (hasHit)
            {
                // Post-increment means the first four hits of the shot get true and later ones get
                // false. Only environment hits use this flag.
                bool isFirstShot = hitCount++ < 4;

                ProcessHit(node, hit, isFirstShot);
            }
        }

        // Locked hits go to the item slots as an array with a matching count. The slot-changed
        // dispatcher is then raised with the node id.
        if (_lockedHits.Count > 0)
        {
            IItemSlots slots = node.rotation;

            slots.SetTrackingData(_lockedHits.ToArray());

            slots.SetSlotCount(_lockedHits.Count);

            slots.GetSlotChangedDispatcher().Dispatch(ref nodeId);
        }

        // The snapshot is sent even when no ray hit, with zero entries.
        SendShot(node);
    }

    /// <summary>
    /// A direct target hit while untracked, unhit and unlocked raises a target-hit event. Every
    /// other hit raises an other-hit event and is recorded in the snapshot lists, so plain target
    /// hits never reach the snapshot.
    /// </summary>
    private void ProcessHit(ParticleNode node, TargetTrackingData hit, bool isFirstShot)
    {
        bool reportAsOther = true;

        Quaternion rotation = Quaternion.LookRotation(hit.HitNormal);

        TargetType targetType = hit.TargetKind;

        if (TargetTypeResolver.IsDirectTarget(targetType))
        {
            bool isNewTarget = true;

            int targetId = hit.TargetId;

            // isNewTarget is false when the same target id was already hit earlier in this shot.
            if (_hitTargetIds.Contains(targetId))
            {
                isNewTarget = false;
            }

            else
            {
                _hitTargetIds.Add(targetId);
            }

            int resolvedId = HitResolver.GetOwnerId(targetType, hit.TargetId);

            bool isTargetLocal = TargetChecker.IsLocalTarget(targetType, resolvedId);

            bool isShooterLocal = TargetChecker.IsLocalTarget(TargetType.Player, node.shield.GetPlayerId());

            if (!hit.IsTracked && !hit.HasHit && !hit.IsLocked)
            {
                reportAsOther = false;

                DispatchTargetHit(hit.HitPoint, rotation, hit.HasHit, targetType, node, isTargetLocal, isShooterLocal, isNewTarget);

                if (node.shield.IsLocalPlayer())
                {
                    // Kept only for the local player's weapon. These hits feed the item slots in
                    // ProcessShots.
                    _lockedHits.Add(hit);
                }
            }

            if (reportAsOther)
            {
                DispatchOtherHit(ref hit, rotation, targetType, node, isNewTarget);

                RecordHit(hit, targetType);
            }
        }

        else
        {
            if (targetType == TargetType.Environment)
            {
                // Environment hits use the first-four flag. Other non-direct kinds flag only their
                // first hit of the shot, tracked through _otherHitReported.
                DispatchOtherHit(ref hit, rotation, targetType, node, isFirstShot);
            }

            else
            {
                DispatchOtherHit(ref hit, rotation, targetType, node, !_otherHitReported);

                _otherHitReported = true;
            }

            RecordHit(hit, targetType);
        }
    }

    private void RecordHit(TargetTrackingData hit, TargetType targetType)
    {
        hitPositions.Add(hit.HitPoint);

        hitDirections.Add(hit.HitNormal);

        hitSuccess.Add(true);

        // True when any of the three flags is set. hitSuccess is set to true for every recorded
        // hit.
        hitIsSelf.Add(hit.HasHit || hit.IsLocked || hit.IsTracked);

        hitTargetTypes.Add(targetType);
    }

    private void ClearHits()
    {
        hitPositions.FastClear();

        hitDirections.FastClear();

        hitSuccess.FastClear();

        hitIsSelf.FastClear();

        hitTargetTypes.FastClear();

        _lockedHits.FastClear();
    }

    private void SendShot(ParticleNode node)
    {
        // The count comes from hitPositions. All five lists are filled together in RecordHit, so
        // their counts match.
        _snapshot.Initialize(hitPositions.Count, node.shield.GetMachineId(), node.position.itemDescriptor, hitPositions, hitDirections, hitIsSelf, hitSuccess, ShotStore.GetElapsedSeconds(), hitTargetTypes);

        _missesCommand.Inject(_snapshot).Execute();
    }

    private void DispatchTargetHit(Vector3 hitPoint, Quaternion rotation, bool hasHit, TargetType targetType, EngineNode node, bool isTargetLocal, bool isShooterLocal, bool isNewTarget)
    {
        SpawnDescriptor hitInfo = new SpawnDescriptor(targetType, node.position.itemDescriptor, node.shield.IsEnemy(), true, hasHit, hitPoint, rotation, Vector3.up, isTargetLocal, isShooterLocal, false, null, 0, isNewTarget, false);

        HitEvents hitEvents = node.tag;

        // Other target kinds dispatch nothing here.
        switch (targetType)
        {
            case TargetType.Player:
                hitEvents.hitEnemy.Dispatch(ref hitInfo);

                break;
            
            case TargetType.TeamBase:
                hitEvents.hitProtonium.Dispatch(ref hitInfo);

                break;
            
            case TargetType.EqualizerCrystal:
                hitEvents.hitEqualizer.Dispatch(ref hitInfo);

                break;
        }
    }

    private void DispatchOtherHit(ref TargetTrackingData hit, Quaternion rotation, TargetType targetType, EngineNode node, bool isFirst)
    {
        SpawnDescriptor hitInfo = new SpawnDescriptor(targetType, node.position.itemDescriptor, node.shield.IsEnemy(), true, false, hit.HitPoint, rotation, Vector3.up, false, false, false, null, 0, isFirst, false);

        HitEvents hitEvents = node.tag;

        // Player, base and crystal hits raise hitSelf only when the flags checked below are set;
        // otherwise nothing is dispatched for them.
        switch (targetType)
        {
            case TargetType.Player:

                if (hit.HasHit || hit.IsTracked || hit.IsLocked)
                {
                    hitEvents.hitSelf.Dispatch(ref hitInfo);
                }

                break;
            
            case TargetType.TeamBase:

                if (hit.IsLocked)
                {
                    hitEvents.hitSelf.Dispatch(ref hitInfo);
                }

                break;
            
            case TargetType.EqualizerCrystal:

                if (hit.IsLocked)
                {
                    hitEvents.hitSelf.Dispatch(ref hitInfo);
                }

                break;

            case TargetType.FusionShield:

                hitEvents.hitFusionShield.Dispatch(ref hitInfo);

                break;

            case TargetType.Environment:

                hitEvents.hitEnvironment.Dispatch(ref hitInfo);

                break;
        }
    }

    private bool _otherHitReported;

    private MultipleFireMissesCommand2 _missesCommand;

    /// <summary>
    /// Nodes by id, looked up when a fired dispatcher reports a node id.
    /// </summary>
    private Dictionary<int, ParticleNode> _nodes = new Dictionary<int, ParticleNode>(50);

    private FasterList<TargetTrackingData> _lockedHits = new FasterList<TargetTrackingData>(20);

    /// <summary>
    /// Parallel lists: index i in each list describes the same recorded hit.
    /// </summary>
    public FasterList<Vector3> hitPositions = new FasterList<Vector3>(20);

    public FasterList<Vector3> hitDirections = new FasterList<Vector3>(20);

    public FasterList<bool> hitIsSelf = new FasterList<bool>(20);

    public FasterList<bool> hitSuccess = new FasterList<bool>(20);

    public FasterList<TargetType> hitTargetTypes = new FasterList<TargetType>(20);

    private HashSet<int> _hitTargetIds = new HashSet<int>();

    private WeaponSnapshot _snapshot = new WeaponSnapshot();
}
